/*
 * Builds the view for an elbow pipeline whose ports are corner points 1 and 4 from
 * ShapeHelp.GetPoint, with one border line for each dock passed in at construction.
 */
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy;

public class Rectangle1_4 : ShapeHelp, IShape
{
    private List<Dock> docks = null;

    public ControlView GetControlView(Control control)
    {
        var view = GetControlViewInfo(control);
        view.ShapePoints = GetLinePoints(view.Location, view.Size, new int[] { 1, 4 }, view.Diameter);
        view.ShapeLine = GetShapeLine(view.Location, view.Size, view.Diameter, docks);
        return view;
    }

    public Rectangle1_4(List<Dock> docks)
    {
        this.docks = docks;
    }
}
