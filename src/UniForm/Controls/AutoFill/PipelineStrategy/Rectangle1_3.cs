using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class Rectangle1_3 : ShapeHelp, IShape
{
    /// <summary>
    /// A straight vertical pipe: corners 1 (top-left) and 3 (bottom-left) along its left edge.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.ShapePoints = GetLinePoints(view.Location, view.Size, new int[] { 1, 3 }, view.Diameter);
        view.ShapeLine = GetShapeLine(view.Location, view.Size, view.Diameter, new List<Dock> { Dock.Left });
        return view;
    }
}
