/*
 * Paints a pipe as one or two filled bars chosen by its type, each Diameter thick. They are filled
 * in the gas colour of its first point and outlined in grey. Each pipe carries four points for the
 * linkers.
 */
namespace UniForm.Controls
{
    /// <summary>
    /// A pipe of the diagram: straight, an elbow, a tee or a cross, by its type, drawn as bars of its
    /// diameter in the gas colour.
    /// </summary>
    public class Pipeline : GasControl
    {
        public enum PipeType
        {
            TYPE_0, TYPE_1, TYPE_2, TYPE_3, TYPE_4, TYPE_5, TYPE_6, TYPE_7, TYPE_8, TYPE_9, TYPE_10,
        }

        public Pipeline() : base(4)
        {
        }

        public PipeType Pipetype { get; set; }

        public int Diameter { get; set; } = 6;

        protected override void OnPaint(PaintEventArgs e)
        {
            int d = Diameter, w = Width, h = Height;
            var top = new Rectangle(0, 0, w, d);
            var bottom = new Rectangle(0, h - d, w, d);
            var left = new Rectangle(0, 0, d, h);
            var right = new Rectangle(w - d, 0, d, h);
            // The middle bars are centred. For the tee at 40 by 30 with diameter 6, midV starts at
            // x = (40 - 6) / 2 = 17.
            var midH = new Rectangle(0, (h - d) / 2, w, d);
            var midV = new Rectangle((w - d) / 2, 0, d, h);
            Rectangle[] bars;
            switch (Pipetype)
            {
                case PipeType.TYPE_0: bars = new[] { top }; break;
                case PipeType.TYPE_1: bars = new[] { left }; break;
                case PipeType.TYPE_2: bars = new[] { top, right }; break;
                case PipeType.TYPE_3: bars = new[] { bottom, right }; break;
                case PipeType.TYPE_4: bars = new[] { top, left }; break;
                case PipeType.TYPE_5: bars = new[] { left, bottom }; break;
                case PipeType.TYPE_6: bars = new[] { right, midH }; break;
                case PipeType.TYPE_7: bars = new[] { bottom, midV }; break;
                case PipeType.TYPE_8: bars = new[] { left, midH }; break;
                case PipeType.TYPE_9: bars = new[] { top, midV }; break;
                // TYPE_10 and any value outside the enum draw a cross.
                default: bars = new[] { midH, midV }; break;
            }
            // GasBrush makes a new brush on each call, so it is disposed here.
            using (var brush = GasBrush())
            {
                e.Graphics.FillRectangles(brush, bars);
            }
            // Outlines are one pixel smaller than their bars, because a drawn rectangle covers
            // Width + 1 pixels and would spill past the fill.
            e.Graphics.DrawRectangles(Pens.DimGray, bars.Select(b => new Rectangle(b.X, b.Y, b.Width - 1, b.Height - 1)).ToArray());
        }
    }
}
