/*
 * Builds the view for a three-way pipe with ports at the left and right edges, half the diameter
 * below the top, and at the bottom centre. No lines are drawn.
 */
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class THREE2DOWNShape : ShapeHelp, IShape
{
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.SourceNodes = true;
        view.ShapePoints = GetPoints(view.Location, view.Size, view.Diameter);
        view.ShapeLine = new List<Line>();
        // The ports above use the pipeline's own diameter. Only afterwards is Diameter replaced by
        // half the box diagonal minus 1, capped at 15: a 20x20 box gives 14-1 = 13.
        float W = MathF.Pow(control.Height * 0.5F, 2);
        float H = MathF.Pow(control.Width * 0.5F, 2);
        view.Diameter = (int)MathF.Sqrt(W + H) - 1;
        if (view.Diameter > 15)
            view.Diameter = 15;
        return view;
    }

    private Dictionary<int, Point> GetPoints(Point location, Size size, int Diameter)
    {
        return new Dictionary<int, Point>
        {
            { 0, new Point(location.X, location.Y + Diameter / 2) },
            { 1, new Point(location.X + size.Width, location.Y + Diameter / 2) },
            { 2, new Point(location.X + (int)(size.Width * 0.5), location.Y + size.Height) }
        };
    }
}
