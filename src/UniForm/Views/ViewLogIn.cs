/*
 * A login dialog whose OK button checks the pair through UserInterface. Cancel and Escape close it
 * with Cancel.
 */
using System;
using UniLib.Modules;

namespace UniForm.Views
{
    /// <summary>
    /// The login dialog: OK signs the user in and closes; a wrong pair says so and stays open.
    /// </summary>
    public class ViewLogIn : FormBase
    {
        private TextBox txtUser;
        private TextBox txtPassword;
        private Label lblInfo;
        private Button btnOK;
        private Button btnCancel;

        public ViewLogIn()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (UserInterface.GetInstance().Login(txtUser.Text, txtPassword.Text))
            {
                // Setting DialogResult closes a modal dialog, and the return keeps the error text
                // from being set.
                DialogResult = DialogResult.OK;
                return;
            }
            lblInfo.Text = "Wrong user name or password!";
        }

        private void InitializeComponent()
        {
            txtUser = new TextBox { Name = "txtUser", Location = new Point(90, 15), Width = 150 };
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(90, 45), Width = 150, PasswordChar = '*' };
            lblInfo = new Label { Name = "lblInfo", Location = new Point(15, 75), Width = 230, ForeColor = Color.Red };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(80, 105) };
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(165, 105), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "User", Location = new Point(15, 18), Width = 70 },
                new Label { Text = "Password", Location = new Point(15, 48), Width = 70 },
                txtUser, txtPassword, lblInfo, btnOK, btnCancel,
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(260, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "ViewLogIn";
            Text = "Login";
        }
    }
}
