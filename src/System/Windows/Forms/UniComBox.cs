/*
 * Two WinForms controls: a combo box that lists localized enum descriptions and translates between
 * descriptions and enum names, and a text box that shows a value scaled by Rate.
 */
using UniLib.Common;
using UniLib.DataDef;
using System.Windows.Forms;
using System.Collections.Generic;
using UniLib.Logger;
using System;

namespace System.Windows.Forms
{
    public class UniComboBox : ComboBox
    {
        private Dictionary<string, string> ItemPairs = new Dictionary<string, string>();
        /// <summary>
        /// Pairs enum names with descriptions by position. If the counts differ, the extras stay
        /// unpaired, but every description is still listed. Call Init before GetDesc or GetValue.
        /// </summary>
        public void Init<TEnum>(LanguageDef lan)
        {
            this.Items.Clear();
            ItemPairs.Clear();
            var names = System.Enum.GetNames(typeof(TEnum));
            List<string> descs = EnumExtension.GetDescs<TEnum>(lan);
            int i = 0;

            for (; i < names.Length && i < descs.Count; i++)
            {
                ItemPairs[names[i]] = descs[i];
            }
            this.Items.AddRange(EnumExtension.GetDescs<TEnum>(lan).ToArray());
        }
        public string GetDesc(string name)
        {
            if (ItemPairs.TryGetValue(name, out var _desc))
            {
                return _desc;
            }
            else
            {
                return name;
            }
        }
        /// <summary>
        /// Reverse lookup that returns the first name whose description matches. Unknown text comes
        /// back unchanged, as in GetDesc.
        /// </summary>
        public string GetValue(string desc)
        {
            foreach (var itempair in ItemPairs)
            {
                if (itempair.Value == desc)
                {
                    return itempair.Key;
                }
            }
            return desc;
        }
    }
    public class UniPresBox : TextBox
    {
        /// <summary>
        /// The displayed text is Value times Rate, and reading divides by Rate again; both
        /// directions round to 4 decimals. Example: with Rate 1000, setting Value 0.5 shows "500",
        /// and the text "500" reads back as 0.5.
        /// </summary>
        public double Value
        {
            get
            {
                return Math.Round(AConvert.ToDouble(this.Text) / Rate, 4);
            }
            set
            {

                this.Text = Math.Round(value * Rate, 4).ToString();
            }
        }
        public double Rate { get; set; } = 1;
    }
}
