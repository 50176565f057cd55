namespace UniForm.Controls
{
    public enum PIPE_DIR
    {
        DIR_NONE,
        DIR_IN,
    }

    /// <summary>
    /// A connection point of a diagram control. Gas set on a point shows on its control, fills the
    /// control's other points and passes along their links. Gas coming in through a link is taken only
    /// at a point marked DIR_IN, when the control has such a point.
    /// </summary>
    public class PipePoint
    {
        private readonly GasControl _owner;
        private readonly List<PipePoint> _links = new List<PipePoint>();
        private Color _gas = Color.White;

        public PipePoint(GasControl owner)
        {
            _owner = owner;
        }

        public PIPE_DIR Dir { get; set; }

        public Color Gas
        {
            get { return _gas; }
            set { Fill(value); }
        }

        /// <summary>
        /// Gas passes both ways between the two points, or with oneWay only from this point to that.
        /// </summary>
        public void Link(PipePoint point, bool oneWay)
        {
            _links.Add(point);
            if (!oneWay)
            {
                point._links.Add(this);
            }
        }

        private void Take(Color gas)
        {
            if (_gas == gas)
            {
                return;
            }
            if (Dir != PIPE_DIR.DIR_IN && _owner.Points.Any(p => p.Dir == PIPE_DIR.DIR_IN))
            {
                return;
            }
            Fill(gas);
        }

        private void Fill(Color gas)
        {
            if (_owner.Points.All(p => p._gas == gas))
            {
                return;
            }
            _owner.Points.ForEach(p => p._gas = gas);
            _owner.Invalidate();
            _owner.Parent?.Invalidate(true);
            foreach (var point in _owner.Points)
            {
                point._links.ForEach(link => link.Take(gas));
            }
        }
    }

    /// <summary>
    /// A diagram control that carries gas through its points and paints itself in the gas colour.
    /// </summary>
    public class GasControl : Control
    {
        public GasControl(int points)
        {
            Points = Enumerable.Range(0, points).Select(i => new PipePoint(this)).ToList();
            DoubleBuffered = true;
        }

        public List<PipePoint> Points { get; }

        protected Brush GasBrush()
        {
            return new SolidBrush(Points[0].Gas);
        }
    }
}
