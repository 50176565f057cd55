namespace UniLib.DataDef.DevConfig
{
    /// <summary>
    /// The device settings (DevCfgUsrCfg.xml under the program's folder). Nothing is read from it yet.
    /// </summary>
    public class DevCfgUsrCfg
    {
    }
}
