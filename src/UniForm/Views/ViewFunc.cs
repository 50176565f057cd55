using System.ComponentModel;
using UniLib.Logger;

namespace UniForm.Views
{
    public static class ViewFunc
    {
        /// <summary>
        /// Sets a public property of the target from text, converted to the property's type, e.g.
        /// "Red" for a Color, "10, 20" for a Point, "Arial, 9pt" for a Font. An unknown property is
        /// logged and skipped.
        /// </summary>
        public static void SetValue(object target, string property, string value)
        {
            var info = target.GetType().GetProperty(property);
            if (info == null || !info.CanWrite)
            {
                Log.Error($"No property [{property}] to set on {target.GetType().Name}");
                return;
            }
            object converted = info.PropertyType == typeof(string)
                ? value
                : TypeDescriptor.GetConverter(info.PropertyType).ConvertFromInvariantString(value);
            info.SetValue(target, converted, null);
        }
    }
}
