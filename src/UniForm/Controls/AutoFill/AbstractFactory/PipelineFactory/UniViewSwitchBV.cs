using UniForm.Controls.AutoFill.Method;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory
{
    /// <summary>
    /// Records the pipes that touch each switch valve. Gas does not pass it through a link: the carrier-gas
    /// trace goes on through it to every pipe it touches.
    /// </summary>
    public class UniViewSwitchBV : UniViewHelp, IUniView
    {
        public void SetLink(Control contro11, Type type)
        {
            bindcontrolViews = new List<ControlView>();
            var switchControlViews = GetControlViews(GetControls(contro11, type));
            var pipelineControlViews = GetControlViews(GetControls(contro11, typeof(Pipeline)));
            switchControlViews.ForEach(c => SetBindPoints(pipelineControlViews, c, BindLink));
        }

        private void BindLink(BindPoint bindPoint1, BindPoint bindPoint2)
        {
        }
    }
}
