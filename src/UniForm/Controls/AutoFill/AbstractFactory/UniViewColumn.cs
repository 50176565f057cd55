/*
 * Links column controls to the pipelines they touch. Every view of the requested type found under
 * the container is checked against all pipeline views in that container by SetBindPoints. Each
 * geometric match calls BindLink, which joins the matched column point to the matched pipeline
 * point.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory;
using UniForm.Controls.AutoFill.Shared;
using UniForm.Controls.AutoFill.Method;

namespace UniForm.Controls.AutoFill.AbstractFactory
{
    public class UniViewColumn : UniViewHelp, IUniView
    {
        public void SetLink(Control control, Type type)
        {
            // This is reset on each call, so the once-per-pair check in SetBindPoints only covers
            // this pass.
            bindcontrolViews = new List<ControlView>();
            var controls = GetControls(control, type);
            var columnControlViews = GetControlViews(controls);
            // The pipelines are always gathered by their own type. The type argument only selects
            // the controls on the column side.
            var pipelineControlViews = GetControlViews(GetControls(control, typeof(Pipeline)));
            columnControlViews.ForEach(c =>
            {
                SetBindPoints(pipelineControlViews, c, BindLink);
            });
        }

        private void BindLink(BindPoint bindPoint1, BindPoint bindPoint2)
        {
            var column = GetControl(bindPoint1.Name) as Column;
            var pipeline = GetControl(bindPoint2.Name) as Pipeline;
            column.Points[bindPoint1.PointID].Link(pipeline.Points[bindPoint2.PointID], false);
        }
    }
}
