/*
 * Ties each pipe arrow to the pipeline it touches and sets the Gas of that pipeline's first point
 * from the arrow's ForeColor. If a Label is named by the arrow's Text, the label's value gates the
 * colour: above 0.8 applies it, below 0.8 resets to white, and exactly 0.8 leaves it unchanged.
 * After each arrow link, the recorded link graph is walked from the pipeline point. Valves reached
 * get that pipeline's first point as a source node, and pipeline points reached are set to inflow.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UniForm.Controls.AutoFill.AbstractFactory.PipelineFactory;
using UniForm.Controls.AutoFill.Shared;
using UniLib.Common;
using UniLib.Logger;
using UniForm.Controls.AutoFill.Method;
using System.Drawing;

namespace UniForm.Controls.AutoFill.AbstractFactory
{
    public class UniViewPipeArrow : UniViewHelp, IUniView
    {
        /// <summary>
        /// One visited list is shared by every arrow's walk in a pass, so a point reached from one
        /// arrow is not walked again from another.
        /// </summary>
        private List<BindPoint> findbindPoints;
        /// <summary>
        /// This is reset before each walk, so each control gets at most one BindPoints action per
        /// arrow.
        /// </summary>
        private List<string> boundNames;

        public void SetLink(Control control, Type type)
        {
            findbindPoints = new List<BindPoint>();
            bindcontrolViews = new List<ControlView>();
            var controls = GetControls(control, type);
            var pipearrowControlViews = GetControlViews(controls);
            var pipelineControlViews = GetControlViews(GetControls(control, typeof(Pipeline)));
            // Caches the labels, so BindLink can find an arrow's label by name.
            GetControls(control, typeof(Label));

            pipearrowControlViews.ForEach(c => SetBindPoints(pipelineControlViews, c, BindLink));
        }

        private void BindLink(BindPoint bindPoint1, BindPoint bindPoint2)
        {
            var pipeArrow = GetControl(bindPoint1.Name) as PipeArrow;
            var pipeline = GetControl(bindPoint2.Name) as Pipeline;
            // If no Label has that name, the arrow's colour is applied unconditionally below.
            if (GetControl(pipeArrow.Text.Trim()) is Label label)
            {
                if (IsLinkInfo)
                {
                    label.FindForm().Shown += (s, e) =>
                    {
                        label.Text = "1";
                    };
                    // Removed first, so arrows that share a label toggle it once a click.
                    label.Click -= Label_Click;
                    label.Click += Label_Click;
                }
                // One handler is added per link, so a label shared by several arrows drives each
                // of their pipelines. Example: label text "0.9" is above 0.8, so Gas becomes the
                // arrow's ForeColor.
                label.TextChanged += (s, e) =>
                {
                    if (label.FindForm().Visible)
                    {
                        lock (label)
                        {
                            if (label.Text.ToDouble() > 0.8 && pipeline.Points[0].Gas != pipeArrow.ForeColor)
                            {
                                pipeline.Points[0].Gas = pipeArrow.ForeColor;
                            }
                            else if (label.Text.ToDouble() < 0.8 && pipeline.Points[0].Gas != Color.White)
                            {
                                pipeline.Points[0].Gas = Color.White;
                            }
                        }
                    }
                };
                // The current label value is applied right away, without waiting for the first
                // text change.
                lock (label)
                {
                    if (label.Text.ToDouble() > 0.8 && pipeline.Points[0].Gas != pipeArrow.ForeColor)
                    {
                        pipeline.Points[0].Gas = pipeArrow.ForeColor;
                    }
                    else if (label.Text.ToDouble() < 0.8 && pipeline.Points[0].Gas != Color.White)
                    {
                        pipeline.Points[0].Gas = Color.White;
                    }
                }
            }
            else
            {
                pipeline.Points[0].Gas = pipeArrow.ForeColor;
            }

            // The arrow's own point is marked visited so the walk can't come back to it.
            findbindPoints.Add(bindPoint1);
            boundNames = new List<string>();
            // The walk passes each point reached as bindPoint1 and its neighbour as bindPoint2.
            SetSourceNodes(bindPoint2, findbindPoints, BindPoints);
        }

        /// <summary>
        /// The handler is static, so the same delegate can be removed and re-added. Any text other
        /// than "1" becomes "1".
        /// </summary>
        private static void Label_Click(object sender, EventArgs e)
        {
            var label = (Label)sender;
            if (label.Text == "1")
            {
                label.Text = "0";
                return;
            }
            label.Text = "1";
        }

        private void BindPoints(BindPoint bindPoint1, BindPoint bindPoint2)
        {
            // The first link that reaches a control name wins, and later ones are ignored during
            // this walk.
            if (boundNames.Contains(bindPoint1.Name))
            {
                return;
            }
            boundNames.Add(bindPoint1.Name);
            if (IsLinkInfo)
            {
                Log.Error($"{bindPoint1.Name}({bindPoint1.PointID}) 绑定了载气入口 {bindPoint2.Name}({bindPoint2.PointID})");
            }
            var control = GetControl(bindPoint1.Name);
            var pipeline = GetControl(bindPoint2.Name) as Pipeline;
            if (control is Valve valve)
            {
                // The neighbouring pipeline's first point becomes a source node of the valve.
                valve.SourceNodes.Add(pipeline.Points[0]);
            }
            else if (control is Pipeline enteredPipe)
            {
                enteredPipe.Points[bindPoint1.PointID].Dir = PIPE_DIR.DIR_IN;
            }
        }
    }
}
