using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class Rectangle1_2 : ShapeHelp, IShape
{
    /// <summary>
    /// A straight horizontal pipe: corners 1 (top-left) and 2 (top-right) along its top edge.
    /// </summary>
    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.ShapePoints = GetLinePoints(view.Location, view.Size, new int[] { 1, 2 }, view.Diameter);
        view.ShapeLine = GetShapeLine(view.Location, view.Size, view.Diameter, new List<Dock> { Dock.Top });
        return view;
    }
}
