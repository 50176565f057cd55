using System.Collections.Generic;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy
{
    internal class ValveShape : ShapeHelp,IShape
    {
        public ControlView GetControlView(Control control)
        {
            var point = GetControlViewInfo(control);
            point.SourceNodes = true;
            // The control must be a Valve, or the PortNum read fails.
            var valve = control as Valve;
            point.ShapePoints = GetValvePoints(point.Location, point.Size, valve.PortNum);
            point.ShapeLine = new List<Line>();
            return point;
        }
    }
}
