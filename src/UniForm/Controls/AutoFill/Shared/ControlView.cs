namespace UniForm.Controls.AutoFill.Shared
{
    /// <summary>
    /// A diagram control as the linkers see it: where it is on the form, its connection points by id,
    /// and the edges a point may touch.
    /// </summary>
    public class ControlView
    {
        public string Name { get; set; }
        public Size Size { get; set; }
        public Point Location { get; set; }
        public int Diameter { get; set; }
        public Dictionary<int, Point> ShapePoints { get; set; }
        public List<Line> ShapeLine { get; set; }
        public bool SourceNodes { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// One connection point of a control, by the control's name and the point's id.
    /// </summary>
    public class BindPoint
    {
        public string Name { get; set; }
        public int PointID { get; set; }
        public bool SourceNodes { get; set; }
    }

    public enum Dock
    {
        Left,
        Top,
        Right,
        Bottom,
    }
}
