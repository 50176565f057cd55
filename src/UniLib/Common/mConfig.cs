using System;
using System.IO;
using System.Xml.Serialization;
using UniLib.DataDef;
using UniLib.Logger;

namespace UniLib.Common
{
    /// <summary>
    /// The program's folder and the XML files read from it.
    /// </summary>
    public static class mConfig
    {
        private static SysCtrlUsrCfg _usrCfg;

        /// <summary>
        /// The user settings, read once from config/SysCtrlUsrCfg.xml; the defaults when it is missing.
        /// </summary>
        public static SysCtrlUsrCfg UsrCfg
        {
            get
            {
                if (_usrCfg == null)
                {
                    _usrCfg = XmlRead<SysCtrlUsrCfg>(GetRootPath() + "/config/SysCtrlUsrCfg.xml", true);
                }
                return _usrCfg;
            }
        }

        /// <summary>
        /// The program's folder, without a trailing separator.
        /// </summary>
        public static string GetRootPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        }

        public static T XmlRead<T>(string path, bool createDefault = false) where T : class
        {
            return XmlRead(path, typeof(T), createDefault) as T;
        }

        /// <summary>
        /// Reads an object of the type from an XML file. A missing or broken file gives null, or a new
        /// object of the type when createDefault is set.
        /// </summary>
        public static object XmlRead(string path, Type type, bool createDefault = false)
        {
            try
            {
                path = FixPath(path);
                if (File.Exists(path))
                {
                    using (var stream = File.OpenRead(path))
                    {
                        return new XmlSerializer(type).Deserialize(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to read " + path + ": " + ex.Message + ex.InnerException);
            }
            return createDefault ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// The code names paths with backslashes; elsewhere than on Windows they become slashes.
        /// </summary>
        internal static string FixPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
