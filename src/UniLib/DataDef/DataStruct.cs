namespace UniLib.DataDef
{
    public enum DataState
    {
        State_none,
        State_error,
        State_normal,
        State_warning,
        State_ok,
    }

    /// <summary>
    /// One reading of the instrument. Min is NaN when the reading has no range.
    /// </summary>
    public class DataStruct
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public DataState State { get; set; }
        public string Comment { get; set; }
        public double Min { get; set; } = double.NaN;
        public double Max { get; set; } = double.NaN;
        public double Set { get; set; }
    }
}
