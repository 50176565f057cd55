/*
 * Checks how the permit form answers permit questions. When nobody is signed in, IsReadable opens
 * the login dialog, and its result depends on how that dialog is answered. Once a user is signed
 * in, permits come from that user's entry in the test users file and no dialog opens. Click and
 * TestHelp.Find reach the dialog's controls by their names.
 */
using System.Windows.Forms;
using UniForm.Views;
using UniLib.DataDef;
using Xunit;

namespace UniForm.Tests
{
    public class PermitTests
    {
        private static void Click(Form form, string button)
        {
            TestHelp.Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void IsReadable_WithNobodyLoggedIn_AsksForLogin()
        {
            // Null signs everybody out, so the next permit question has no user to ask about.
            TestHelp.SignIn(null, null);
            var permits = UserInterfaceForm.GetInstance();

            // Cancelled: no access.
            bool readable = true;
            string opened = null;
            // The answer callback gets each tick while the login dialog is open; here it records
            // the dialog type and cancels, which makes IsReadable false.
            TestHelp.WithDialogs(() => readable = permits.IsReadable(UserPermitItemDef.DeviceDataView), form =>
            {
                opened = form.GetType().Name;
                Click(form, "btnCancel");
            });
            Assert.Equal(nameof(ViewLogIn), opened);
            Assert.False(readable);

            // A wrong password keeps the dialog open and says so; the right one logs in.
            string info = null;
            // The first tick enters a wrong password and reads the info label while the dialog
            // stays open; info is then set, so a later tick enters op's right password.
            TestHelp.WithDialogs(() => readable = permits.IsReadable(UserPermitItemDef.DeviceDataView), form =>
            {
                if (info == null)
                {
                    TestHelp.Find<TextBox>(form, "txtUser").Text = "op";
                    TestHelp.Find<TextBox>(form, "txtPassword").Text = "wrong";
                    Click(form, "btnOK");
                    info = TestHelp.Find<Label>(form, "lblInfo").Text;
                    return;
                }
                TestHelp.Find<TextBox>(form, "txtPassword").Text = "pw";
                Click(form, "btnOK");
            });
            Assert.Equal("Wrong user name or password!", info);
            // In the users file op holds READ on DeviceDataView, so the successful login makes it
            // readable.
            Assert.True(readable);

            // Logged in: that user's permit, with no dialog.
            Assert.False(permits.IsWriteable(UserPermitItemDef.DeviceDataView));
        }

        [Fact]
        public void Permits_AreFlags_WriteDoesNotNeedReadToBeTestedAlone()
        {
            // In the users file eng holds "READ WRITE" on DeviceDataView.
            TestHelp.SignIn("eng", "pw2");
            var permits = UserInterfaceForm.GetInstance();

            // "READ WRITE" is read as the two flags combined, and each of IsReadable and
            // IsWriteable tests its own flag.
            Assert.Equal(UserPermitDef.READ | UserPermitDef.WRITE, permits.GetCurrentUserPermit(UserPermitItemDef.DeviceDataView));
            Assert.True(permits.IsReadable(UserPermitItemDef.DeviceDataView));
            Assert.True(permits.IsWriteable(UserPermitItemDef.DeviceDataView));
        }
    }
}
