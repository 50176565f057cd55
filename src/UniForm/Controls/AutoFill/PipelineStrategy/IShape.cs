/*
 * Turns a diagram control into the points and edges the linkers match.
 */
using UniForm.Controls.AutoFill.Shared;

namespace UniForm.Controls.AutoFill.PipelineStrategy
{
    public interface IShape
    {
        ControlView GetControlView(Control control);
    }
}
