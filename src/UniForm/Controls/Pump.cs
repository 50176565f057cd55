namespace UniForm.Controls
{
    /// <summary>
    /// A pump of the diagram, linked to the pipes that end inside it, drawn in their gas colour.
    /// </summary>
    public class Pump : GasControl
    {
        public Pump() : base(1)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var body = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var brush = GasBrush())
            {
                e.Graphics.FillEllipse(brush, body);
            }
            e.Graphics.DrawEllipse(Pens.DimGray, body);
            e.Graphics.DrawPolygon(Pens.DimGray, new[] { new Point(Width / 4, Height / 4), new Point(Width * 3 / 4, Height / 2), new Point(Width / 4, Height * 3 / 4) });
        }
    }
}
