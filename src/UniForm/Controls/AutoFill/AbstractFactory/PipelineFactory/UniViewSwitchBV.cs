namespace UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory
{
    /// <summary>
    /// Records the pipes that touch each switch valve, as UniViewValve does for valves. Gas does not
    /// pass it through a link: the carrier-gas trace goes on through it to every pipe it touches.
    /// </summary>
    public class UniViewSwitchBV : UniViewValve
    {
    }
}
