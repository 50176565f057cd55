/*
 * Builds the view for a switch with two ports, at the left and right edges three quarters of the
 * way down. A location of (10,20) and height 40 put both ports at y = 50. No lines are drawn.
 */
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class SwitchBVShape : ShapeHelp, IShape
{
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.SourceNodes = true;
        view.ShapePoints = GetPoints(view.Location, view.Size);
        view.ShapeLine = new List<Line>();
        return view;
    }

    private Dictionary<int, Point> GetPoints(Point location, Size size)
    {
        return new Dictionary<int, Point>
        {
            { 0, new Point(location.X, location.Y + (int)(size.Height * 0.75)) },
            { 1, new Point(location.X + size.Width, location.Y + (int)(size.Height * 0.75)) },
        };
    }
}
