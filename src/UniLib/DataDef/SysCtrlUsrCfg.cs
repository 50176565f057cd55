/*
 * Declares the pressure units with [Description] texts for EnumExtension, the controller's two
 * states, and the user settings read from XML.
 */
using System.ComponentModel;

namespace UniLib.DataDef
{
    public enum PresUnitDef
    {
        [Description("kPa")]
        kPa,
        [Description("MPa")]
        MPa,
        [Description("bar")]
        bar,
        [Description("psi")]
        psi,
    }

    public enum SysCtrlStatus
    {
        Idle,
        Run,
    }

    /// <summary>
    /// The user settings (config/SysCtrlUsrCfg.xml under the program's folder).
    /// </summary>
    public class SysCtrlUsrCfg
    {
        /// <summary>
        /// A settings file without this element still gives kPa, because deserialising starts from
        /// a new object.
        /// </summary>
        public PresUnitDef DisplayPresUnit { get; set; } = PresUnitDef.kPa;
    }
}
