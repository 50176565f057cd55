/*
 * Builds the view for an elbow pipeline whose ports are corner points 2 (top-right, moved left by
 * the diameter) and 3 (bottom-left, moved up by the diameter), with one border line per given
 * dock.
 */
using System.Collections.Generic;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy
{
    public class Rectangle2_3 : ShapeHelp, IShape
    {
        private List<Dock> docks = null;
        public ControlView GetControlView(Control control)
        {
            var view = GetControlViewInfo(control);
            view.ShapePoints = GetLinePoints(view.Location, view.Size, new int[] { 2, 3 }, view.Diameter);
            view.ShapeLine = GetShapeLine(view.Location, view.Size, view.Diameter, this.docks);
            return view;
        }

        public Rectangle2_3(List<Dock> docks)
        {
            this.docks = docks;
        }
    }
}
