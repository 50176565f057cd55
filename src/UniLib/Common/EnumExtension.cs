/*
 * Builds one locale file lookup per call and resolves each enum name through it, falling back to
 * the field's [Description] and then to the name. GetDescs uses the given language and keeps the
 * order of Enum.GetNames, so PresUnitDef's list has MPa at index 1. GetDescription uses the
 * current language.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UniLib.DataDef;

namespace UniLib.Common
{
    /// <summary>
    /// Texts of enum values: the locale entry of the enum type, else its [Description], else its name.
    /// </summary>
    public static class EnumExtension
    {
        public static List<string> GetDescs<TEnum>(LanguageDef lan)
        {
            var localizer = new UniLibLocalizer(typeof(TEnum), lan);
            var descs = new List<string>();
            foreach (string name in Enum.GetNames(typeof(TEnum)))
            {
                descs.Add(GetDesc(typeof(TEnum), name, localizer));
            }
            return descs;
        }

        public static string GetDescription(this Enum value)
        {
            return GetDesc(value.GetType(), value.ToString(), new UniLibLocalizer(value.GetType()));
        }

        private static string GetDesc(Type type, string name, UniLibLocalizer localizer)
        {
            if (localizer.Contains(name))
            {
                return localizer[name];
            }
            var field = type.GetField(name);
            // A combined flags value such as READ | WRITE prints as "READ, WRITE", which names no
            // field, so field is null and that text is returned as it stands.
            var attrs = field?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attrs != null && attrs.Length > 0 ? ((DescriptionAttribute)attrs[0]).Description : name;
        }
    }
}
