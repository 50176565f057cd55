using System.Collections.Generic;
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy
{
    /// <summary>
    /// Builds a valve view with one port per PortNum, spread around an ellipse by GetValvePoints.
    /// The factory chooses this only for types named Valve, and no lines are drawn.
    /// </summary>
    internal class ValveShape : ShapeHelp,IShape
    {
        public ControlView GetControlView(Control control)
        {
            var view = GetControlViewInfo(control);
            view.SourceNodes = true;
            var valve = control as Valve;
            view.ShapePoints = GetValvePoints(view.Location, view.Size, valve.PortNum);
            view.ShapeLine = new List<Line>();
            return view;
        }
    }
}
