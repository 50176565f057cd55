using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class Rectangle1_4 : ShapeHelp, IShape
{
    /// <summary>
    /// Each dock picks one edge of the rectangle; the list comes from the factory and must not be
    /// null.
    /// </summary>
    private List<Dock> docks = null;

    public ControlView GetControlView(Control control)
    {
        var point = GetControlViewInfo(control);
        // Only corners 1 (top-left) and 4 (bottom-right) are exposed as connection points.
        point.ShapePoints = GetLinePoints(point.Location, point.Size, new int[] { 1, 4 }, point.Diameter);
        point.ShapeLine = GetShapeLine(point.Location, point.Size, point.Diameter, docks);
        return point;
    }

    public Rectangle1_4(List<Dock> docks)
    {
        this.docks = docks;
    }
}
