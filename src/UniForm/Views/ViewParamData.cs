/*
 * A range dialog whose limits are read and written as numbers through its two text boxes. OK and
 * Cancel close it with their own DialogResult.
 */
using UniLib.Common;

namespace UniForm.Views
{
    /// <summary>
    /// The range dialog of a reading: its lower and upper limit in two boxes; OK returns the entered
    /// values.
    /// </summary>
    public class ViewParamData : FormBase
    {
        private TextBox txtMin;
        private TextBox txtMax;
        private Button btnOK;
        private Button btnCancel;

        public ViewParamData()
        {
            InitializeComponent();
        }

        public double MinData
        {
            // The value is parsed from the box on each get, so it follows whatever was typed.
            get { return txtMin.Text.ToDouble(); }
            set { txtMin.Text = value.ToString(); }
        }

        public double MaxData
        {
            get { return txtMax.Text.ToDouble(); }
            set { txtMax.Text = value.ToString(); }
        }

        private void InitializeComponent()
        {
            txtMin = new TextBox { Name = "txtMin", Location = new Point(60, 15), Width = 120 };
            txtMax = new TextBox { Name = "txtMax", Location = new Point(60, 45), Width = 120 };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(20, 80), DialogResult = DialogResult.OK };
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(105, 80), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Min", Location = new Point(15, 18), Width = 40 },
                new Label { Text = "Max", Location = new Point(15, 48), Width = 40 },
                txtMin, txtMax, btnOK, btnCancel,
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(200, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ViewParamData";
            Text = "Range";
        }
    }
}
