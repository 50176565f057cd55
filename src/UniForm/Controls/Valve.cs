namespace UniForm.Controls
{
    /// <summary>
    /// A valve of the diagram with its ports on a circle. Its source nodes are the pipes that feed it
    /// carrier gas, found by the trace; it is drawn in the gas of the first of them.
    /// </summary>
    public class Valve : Control
    {
        public Valve()
        {
            DoubleBuffered = true;
        }

        public int PortNum { get; set; } = 4;

        public List<PipePoint> SourceNodes { get; } = new List<PipePoint>();

        protected override void OnPaint(PaintEventArgs e)
        {
            var body = new Rectangle(Width / 10, Height / 10, Width * 4 / 5, Height * 4 / 5);
            using (var brush = new SolidBrush(SourceNodes.Count > 0 ? SourceNodes[0].Gas : Color.White))
            {
                e.Graphics.FillEllipse(brush, body);
            }
            e.Graphics.DrawEllipse(Pens.DimGray, body);
        }
    }
}
