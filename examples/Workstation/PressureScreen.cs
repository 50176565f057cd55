/*
 * Shows a pressure box whose display rate follows the unit picked in the combo, with a label
 * giving the held value in kPa. Changing the unit changes only the rate and keeps the value. The
 * configured display unit is selected last, so its rate is applied at start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UniForm.Views;
using UniLib.Common;
using UniLib.DataDef;

namespace Workstation
{
    /// <summary>
    /// A pressure entry in the unit the user picks; the value stays the same pressure in kPa.
    /// </summary>
    internal class PressureScreen : UserControlBase
    {
        /// <summary>
        /// These are factors per kPa, indexed by the numeric value of PresUnitDef, so their order
        /// must follow that enum's.
        /// </summary>
        private static readonly double[] PerKPa = { 1, 0.001, 0.01, 0.145038 };
        private readonly UniComboBox cmbUnit = new UniComboBox { Name = "cmbUnit", Location = new Point(120, 10), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly UniPresBox txtPres = new UniPresBox { Name = "txtPres", Location = new Point(120, 45), Width = 120 };
        private readonly Label lblKPa = new Label { Name = "lblKPa", Location = new Point(120, 80), AutoSize = true };

        public PressureScreen()
        {
            Size = new Size(380, 160);
            Controls.AddRange(new Control[]
            {
                new Label { Name = "lblUnit", Location = new Point(0, 13), AutoSize = true },
                new Label { Name = "lblPres", Location = new Point(0, 48), AutoSize = true },
                cmbUnit, txtPres, lblKPa,
            });
            cmbUnit.Init<PresUnitDef>(UniLibLocalizer.CurrentLanguage);
            txtPres.TextChanged += (s, e) => lblKPa.Text = txtPres.Value + " kPa";
            txtPres.Value = 101.325;
            cmbUnit.SelectedIndexChanged += (s, e) =>
            {
                var unit = (PresUnitDef)Enum.Parse(typeof(PresUnitDef), cmbUnit.GetValue((string)cmbUnit.SelectedItem));
                // The value is read before Rate changes and written back after, so the kPa held
                // stays the same. With the factor 0.01 the box still holds 101.325.
                double kPa = txtPres.Value;
                txtPres.Rate = PerKPa[(int)unit];
                txtPres.Value = kPa;
            };
            cmbUnit.SelectedItem = cmbUnit.GetDesc(mConfig.UsrCfg.DisplayPresUnit.ToString());
        }
    }
}
