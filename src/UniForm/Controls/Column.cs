namespace UniForm.Controls
{
    /// <summary>
    /// A column of the diagram: gas in at one end comes out at the other. It is drawn in the gas colour.
    /// </summary>
    public class Column : GasControl
    {
        public Column() : base(2)
        {
        }

        public int Diameter { get; set; } = 6;

        protected override void OnPaint(PaintEventArgs e)
        {
            var body = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var brush = GasBrush())
            {
                e.Graphics.FillRectangle(brush, body);
            }
            e.Graphics.DrawRectangle(Pens.DimGray, body);
            for (int x = Height / 2; x < Width - Height / 2; x += Height / 2)
            {
                e.Graphics.DrawEllipse(Pens.DimGray, x - Height / 4, 1, Height / 2, Height - 3);
            }
        }
    }
}
