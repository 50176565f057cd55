using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class Rectangle1_3 : ShapeHelp, IShape
{
    /// <summary>
    /// A straight vertical pipe: corners 1 (top-left) and 3 (bottom-left) along its left edge.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var point = GetControlViewInfo(control);
        point.ShapePoints = GetLinePoints(point.Location, point.Size, new int[] { 1, 3 }, point.Diameter);
        point.ShapeLine = GetShapeLine(point.Location, point.Size, point.Diameter, new List<Dock> { Dock.Left });
        return point;
    }
}
