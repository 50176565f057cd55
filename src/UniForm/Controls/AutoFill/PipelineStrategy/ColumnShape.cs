using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class ColumnShape : ShapeHelp, IShape
{
    /// <summary>
    /// A column's two ends, at the middle of its left and right sides.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var point = GetControlViewInfo(control);
        point.ShapePoints = new Dictionary<int, Point>
        {
            { 0, new Point(point.Location.X, point.Location.Y + point.Size.Height / 2) },
            { 1, new Point(point.Location.X + point.Size.Width, point.Location.Y + point.Size.Height / 2) }
        };
        point.ShapeLine = new List<Line>();
        return point;
    }
}
