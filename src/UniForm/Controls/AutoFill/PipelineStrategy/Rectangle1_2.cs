using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class Rectangle1_2 : ShapeHelp, IShape
{
    /// <summary>
    /// A straight horizontal pipe: corners 1 (top-left) and 2 (top-right) along its top edge.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var point = GetControlViewInfo(control);
        point.ShapePoints = GetLinePoints(point.Location, point.Size, new int[] { 1, 2 }, point.Diameter);
        point.ShapeLine = GetShapeLine(point.Location, point.Size, point.Diameter, new List<Dock> { Dock.Top });
        return point;
    }
}
