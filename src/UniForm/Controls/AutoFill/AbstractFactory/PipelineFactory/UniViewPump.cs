using UniForm.Controls.AutoFill.Method;
using UniForm.Controls.AutoFill.PipelineStrategy;

namespace UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory
{
    /// <summary>
    /// Links each pump to the pipes that have a point inside it.
    /// </summary>
    public class UniViewPump : UniViewHelp, IUniView
    {
        public void SetLink(Control control, Type type)
        {
            var pipelineControlViews = GetControlViews(GetControls(control, typeof(Pipeline)));
            foreach (Pump pump in GetControls(control, type))
            {
                // A pump has no shape of its own: its whole rectangle is what a pipe point must lie in.
                var pumpView = new ShapeHelp().GetControlViewInfo(pump);
                foreach (var pipelineView in pipelineControlViews.Where(p => p != null && ContainsRectangle(pumpView, p)))
                {
                    pump.Points[0].Link((GetControl(pipelineView.Name) as Pipeline).Points[0], false);
                }
            }
        }
    }
}
