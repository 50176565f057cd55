using System;
using System.Collections.Generic;
using System.IO;
using UniLib.DataDef;

namespace UniLib.Common
{
    /// <summary>
    /// The texts of one type in one language, from Locale/&lt;language&gt;/&lt;type full name&gt;.txt
    /// under the program's folder: one "key=value" line each. A missing key gives the key itself.
    /// </summary>
    public class UniLibLocalizer
    {
        public static LanguageDef CurrentLanguage { get; set; } = LanguageDef.English;

        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public UniLibLocalizer(Type type) : this(type, CurrentLanguage)
        {
        }

        internal UniLibLocalizer(Type type, LanguageDef language)
        {
            string path = mConfig.GetRootPath() + "/Locale/" + language + "/" + type.FullName + ".txt";
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    _texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
                }
            }
        }

        public string this[string key]
        {
            get { return _texts.TryGetValue(key, out var text) ? text : key; }
        }

        internal bool Contains(string key)
        {
            return _texts.ContainsKey(key);
        }

        public List<string> GetAllKeys()
        {
            return new List<string>(_texts.Keys);
        }
    }
}
