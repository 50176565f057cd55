using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class ColumnShape : ShapeHelp, IShape
{
    /// <summary>
    /// A column's two ends, at the middle of its left and right sides.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.ShapePoints = new Dictionary<int, Point>
        {
            { 0, new Point(view.Location.X, view.Location.Y + view.Size.Height / 2) },
            { 1, new Point(view.Location.X + view.Size.Width, view.Location.Y + view.Size.Height / 2) }
        };
        view.ShapeLine = new List<Line>();
        return view;
    }
}
