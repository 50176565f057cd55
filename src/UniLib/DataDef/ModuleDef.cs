using System.Collections.Generic;
using System.Drawing;

namespace UniLib.DataDef
{
    /// <summary>
    /// A module of the instrument. The instrument side raises DataChanged with the readings that
    /// changed; screens subscribe to it.
    /// </summary>
    public class ModuleDef
    {
        public static readonly Color READY = Color.Green;
        public static readonly Color OFF = Color.Gray;

        public delegate void DataChangedFunc(List<DataStruct> data);

        public event DataChangedFunc DataChanged;

        public void OnDataChanged(List<DataStruct> data)
        {
            DataChanged?.Invoke(data);
        }
    }
}
