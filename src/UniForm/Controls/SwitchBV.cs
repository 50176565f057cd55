namespace UniForm.Controls
{
    /// <summary>
    /// A switch valve of the diagram, with a port at each side; the carrier-gas trace passes through it.
    /// </summary>
    public class SwitchBV : Control
    {
        public SwitchBV()
        {
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int y = Height * 3 / 4;
            e.Graphics.DrawLine(Pens.DimGray, 0, y, Width, y);
            e.Graphics.DrawRectangle(Pens.DimGray, Width / 4, Height / 4, Width / 2, y - Height / 4);
        }
    }
}
