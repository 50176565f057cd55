using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class PipeArrowShape : ShapeHelp, IShape
{
    /// <summary>
    /// The arrow points right; its one point is the tip, at the middle of its right side.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var point = GetControlViewInfo(control);
        point.ShapePoints = new Dictionary<int, Point>
        {
            { 0, new Point(point.Location.X + point.Size.Width, point.Location.Y + point.Size.Height / 2) }
        };
        point.ShapeLine = new List<Line>();
        return point;
    }
}
