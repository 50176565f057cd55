using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

/// <summary>
/// Builds the view for a three-way pipe with ports at the top and bottom edges, half the diameter
/// in from the left side, and at the middle of the right edge. No lines are drawn.
/// </summary>
public class THREE2RIGHTShape : ShapeHelp, IShape
{
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.SourceNodes = true;
        view.ShapePoints = GetPoints(view.Location, view.Size, view.Diameter);
        view.ShapeLine = new List<Line>();
        // The port positions depend on the earlier diameter, so this recalculation (half the
        // diagonal minus 1, at most 15) has to stay after them.
        float W = MathF.Pow(control.Height * 0.5F, 2);
        float H = MathF.Pow(control.Width * 0.5F, 2);
        view.Diameter = (int)MathF.Sqrt(W + H) - 1;
        if (view.Diameter > 15)
            view.Diameter = 15;
        return view;
    }

    private Dictionary<int, Point> GetPoints(Point location, Size size,int Diameter)
    {
        return new Dictionary<int, Point>
        {
            { 0, new Point(location.X+ Diameter / 2, location.Y) },
            { 1, new Point(location.X + size.Width, location.Y + (int)(size.Height * 0.5)) },
            { 2, new Point(location.X+ Diameter / 2, location.Y + size.Height) }
        };
    }
}
