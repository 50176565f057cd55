using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class FOURWAYShape : ShapeHelp, IShape
{
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.SourceNodes = true;
        view.ShapePoints = GetPoints(view.Location, view.Size);
        view.ShapeLine = new List<Line>();
        // Recomputed after the points are placed, capped at 15, as for the tee shapes.
        float W = MathF.Pow(control.Height * 0.5F, 2);
        float H = MathF.Pow(control.Width * 0.5F, 2);
        view.Diameter = (int)MathF.Sqrt(W + H) - 1;
        if (view.Diameter > 15)
            view.Diameter = 15;
        return view;
    }

    /// <summary>
    /// A cross: one port at the middle of each side, top, left, right, bottom.
    /// </summary>
    private Dictionary<int, Point> GetPoints(Point location, Size size)
    {
        return new Dictionary<int, Point>
        {
            { 0, new Point(location.X + (int)(size.Width * 0.5), location.Y) },
            { 1, new Point(location.X, location.Y + (int)(size.Height * 0.5)) },
            { 2, new Point(location.X + size.Width, location.Y + (int)(size.Height * 0.5)) },
            { 3, new Point(location.X + (int)(size.Width * 0.5), location.Y + size.Height) }
        };
    }
}
