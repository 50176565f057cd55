namespace UniForm.Controls
{
    /// <summary>
    /// A carrier-gas inlet: an arrow pointing right, drawn in its ForeColor, the gas it lets in. Its Text
    /// names the Label of the flow reading that turns the gas on and off; it is not drawn.
    /// </summary>
    public class PipeArrow : Control
    {
        public PipeArrow()
        {
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var tip = new[] { new Point(0, 0), new Point(Width - 1, Height / 2), new Point(0, Height - 1) };
            using (var brush = new SolidBrush(ForeColor))
            {
                e.Graphics.FillPolygon(brush, tip);
            }
            e.Graphics.DrawPolygon(Pens.DimGray, tip);
        }
    }
}
