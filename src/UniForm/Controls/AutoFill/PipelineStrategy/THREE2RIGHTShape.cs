using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class THREE2RIGHTShape : ShapeHelp, IShape
{
    public ControlView GetControlView(Control control)
    {
        var point = GetControlViewInfo(control);
        point.SourceNodes = true;
        point.ShapePoints = GetPoints(point.Location, point.Size, point.Diameter);
        point.ShapeLine = new List<Line>();
        // Recomputed after the points are placed, so it does not move them; capped at 15.
        float W = MathF.Pow(control.Height * 0.5F, 2);
        float H = MathF.Pow(control.Width * 0.5F, 2);
        point.Diameter = (int)MathF.Sqrt(W + H) - 1;
        if (point.Diameter > 15)
            point.Diameter = 15;
        return point;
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
