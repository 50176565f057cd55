using System.Collections.Generic;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy
{
    public class Rectangle2_3 : ShapeHelp, IShape
    {
        /// <summary>
        /// Edges to draw, chosen per pipe type by the factory; a null list would fail in
        /// GetShapeLine.
        /// </summary>
        private List<Dock> docks = null;
        public ControlView GetControlView(Control control)
        {
            var point = GetControlViewInfo(control);
            // Only corners 2 (top-right) and 3 (bottom-left) are connection points, so this suits
            // the other diagonal.
            point.ShapePoints = GetLinePoints(point.Location, point.Size, new int[] { 2, 3 }, point.Diameter);
            point.ShapeLine = GetShapeLine(point.Location, point.Size, point.Diameter, this.docks);
            return point;
        }

        public Rectangle2_3(List<Dock> docks)
        {
            this.docks = docks;
        }
    }
}
