// Stand-in for the instrument: the analyser that the system controller talks to, a device that is not
// to be had here. It keeps the readings its caller gives it, returns them, stores the ranges that are
// set, and when a reading is pushed it raises its module's DataChanged with that reading. It makes up
// no values of its own.
using System.Collections.Generic;
using UniLib.DataDef;
using UniLib.Modules;

namespace Stubs.Instrument
{
    public class Instrument : ISysCtrl
    {
        private readonly Dictionary<string, DataStruct> _data = new Dictionary<string, DataStruct>();

        public SysCtrlStatus Status { get; set; } = SysCtrlStatus.Idle;
        public SysCtrlUsrCfg UsrCfg { get; set; } = new SysCtrlUsrCfg();
        public List<ModuleDef> Modules { get; } = new List<ModuleDef> { new ModuleDef() };

        public event SysStatNotify SysStateChanged;
        public event MtdNotify MtdChanged;

        /// <summary>
        /// Keeps the reading without telling anyone.
        /// </summary>
        public void SetData(DataStruct data)
        {
            _data[data.Name] = data;
        }

        /// <summary>
        /// Keeps the reading and raises the module's DataChanged with it.
        /// </summary>
        public void Push(DataStruct data)
        {
            SetData(data);
            Modules[0].OnDataChanged(new List<DataStruct> { data });
        }

        public DataStruct GetData(string name)
        {
            return _data.TryGetValue(name, out var data) ? data : null;
        }

        public void SetDataRange(string name, double min, double max)
        {
            if (_data.TryGetValue(name, out var data))
            {
                data.Min = min;
                data.Max = max;
            }
        }

        /// <summary>
        /// Whether a screen is subscribed to the instrument's state and method changes.
        /// </summary>
        public bool HasSubscribers
        {
            get { return SysStateChanged != null || MtdChanged != null; }
        }
    }
}
