/*
 * A straight segment between two points, used for shape border lines.
 */
namespace UniForm.Controls.AutoFill.Shared
{
    public class Line
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
    }
}
