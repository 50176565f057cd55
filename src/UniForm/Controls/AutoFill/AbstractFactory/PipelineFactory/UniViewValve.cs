using UniForm.Controls.AutoFill.Method;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory
{
    /// <summary>
    /// Records the pipes that touch each valve's ports. Gas does not pass a valve through a link: the
    /// carrier-gas trace walks these pairs and gives the valve its source pipes.
    /// </summary>
    public class UniViewValve : UniViewHelp, IUniView
    {
        public void SetLink(Control control, Type type)
        {
            bindcontrolViews = new List<ControlView>();
            var valveControlViews = GetControlViews(GetControls(control, type));
            var pipelineControlViews = GetControlViews(GetControls(control, typeof(Pipeline)));
            valveControlViews.ForEach(c => SetBindPoints(pipelineControlViews, c, BindLink));
        }

        private void BindLink(BindPoint bindPoint1, BindPoint bindPoint2)
        {
        }
    }
}
