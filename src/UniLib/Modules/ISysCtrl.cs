using System.Collections.Generic;
using UniLib.DataDef;

namespace UniLib.Modules
{
    public delegate bool SysStatNotify(SysCtrlStatus status, SysCtrlUsrCfg cfg);

    public delegate bool MtdNotify(object method);

    /// <summary>
    /// The system controller: the instrument's state, its modules and their readings.
    /// </summary>
    public interface ISysCtrl
    {
        SysCtrlStatus Status { get; }
        SysCtrlUsrCfg UsrCfg { get; }
        event SysStatNotify SysStateChanged;
        event MtdNotify MtdChanged;
        List<ModuleDef> Modules { get; }
        DataStruct GetData(string name);
        void SetDataRange(string name, double min, double max);
    }
}
