using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class PipeArrowShape : ShapeHelp, IShape
{
    /// <summary>
    /// The arrow points right; its one point is the tip, at the middle of its right side.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.ShapePoints = new Dictionary<int, Point>
        {
            { 0, new Point(view.Location.X + view.Size.Width, view.Location.Y + view.Size.Height / 2) }
        };
        view.ShapeLine = new List<Line>();
        return view;
    }
}
