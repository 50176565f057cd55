/*
 * Links pipelines to each other. Every pipeline view under the container is matched against the
 * full list of those same views, and each match joins the two pipelines' matched points.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory;
using UniForm.Controls.AutoFill.Shared;
using UniForm.Controls.AutoFill.Method;

namespace UniForm.Controls.AutoFill.AbstractFactory
{
    public class UniViewPipeline : UniViewHelp, IUniView
    {
        public void SetLink(Control control, Type type)
        {
            bindcontrolViews = new List<ControlView>();
            var controls = GetControls(control, type);
            var controlViews = GetControlViews(controls);
            controlViews.ForEach(c =>
            {
                // Using the same list on both sides relies on Contains rejecting same-name pairs
                // and on bindcontrolViews, which keeps each touching pair from being linked twice.
                SetBindPoints(controlViews, c, BindLink);
            });
        }

        private void BindLink(BindPoint bindPoint1, BindPoint bindPoint2)
        {
            var pipeline1 = GetControl(bindPoint1.Name) as Pipeline;
            var pipeline2 = GetControl(bindPoint2.Name) as Pipeline;
            pipeline1.Points[bindPoint1.PointID].Link(pipeline2.Points[bindPoint2.PointID], false);
        }
    }
}
