/*
 * Checks how the two screen base classes apply a saved settings file and a translation file, both
 * named after the screen's full type name, when the screen is first shown. Settings set properties
 * by control name, and "this" means the screen itself. Translations are applied after settings, so
 * they win. Names reach nested controls, menu and tool strip items, and ribbon tabs, panels and
 * items. A broken or missing file leaves the designed values in place.
 */
using System.Windows.Forms;
using UniStation.ViewsDock;
using UniForm.Views;
using Xunit;

namespace UniForm.Tests
{
    /// <summary>
    /// A screen as the program builds one: nested controls, a menu, a tool strip and a ribbon.
    /// </summary>
    public class TestScreen : UserControlBase
    {
        /// <summary>
        /// The fields are public so the tests can read the values that were applied.
        /// </summary>
        public Label lblNested = new Label { Name = "lblNested" };
        public ToolStripMenuItem mnuFile = new ToolStripMenuItem { Name = "mnuFile" };
        public ToolStripButton tsbRun = new ToolStripButton { Name = "tsbRun" };
        public Ribbon ribbon = new Ribbon { Name = "ribbon" };

        public TestScreen()
        {
            var panel = new Panel { Name = "pnl" };
            panel.Controls.Add(lblNested);
            var menu = new MenuStrip();
            menu.Items.Add(mnuFile);
            var tools = new ToolStrip();
            tools.Items.Add(tsbRun);
            var tab = new RibbonTab { Name = "ribTab" };
            var ribPanel = new RibbonPanel { Name = "ribPanel" };
            ribPanel.Items.Add(new RibbonItem { Name = "ribItem" });
            tab.Panels.Add(ribPanel);
            ribbon.Tabs.Add(tab);
            // The settings and translation files find these items only through the names given
            // above.
            Controls.AddRange(new Control[] { panel, menu, tools, ribbon });
        }
    }

    public class TestDock : DockContentBase
    {
        public Label lblTitle = new Label { Name = "lblTitle" };

        public TestDock()
        {
            Controls.Add(lblTitle);
        }
    }

    public class ViewBaseTests
    {
        private static string Setting(string ctrl, string element, string value)
        {
            // Builds one ViewItem that sets one property, element, of the control named ctrl to
            // the text value.
            return $"<ViewItem><ctrlname>{ctrl}</ctrlname><element>{element}</element><mString>{value}</mString></ViewItem>";
        }

        [Fact]
        public void UserControlBase_OnLoad_AppliesSettingsThenTranslations()
        {
            string name = typeof(TestScreen).FullName;
            TestHelp.Write($"Locale/English/{name}.xml", "<ViewState><ViewList>" +
                Setting("this", "BackColor", "Red") + Setting("lblNested", "Text", "saved") +
                Setting("lblNested", "ForeColor", "Blue") + Setting("mnuFile", "Text", "File") +
                Setting("tsbRun", "Text", "Run") + Setting("ribTab", "Text", "Home") +
                "</ViewList></ViewState>");
            // lblNested.Text gets "saved" from the settings but "translated" from this file, so
            // the result shows which came last. The ribbon panel and item are set only here, and
            // "nodot" has no dot, so it names no control and is skipped.
            TestHelp.Write($"Locale/English/{name}.txt",
                "lblNested.Text=translated\nribPanel.Text=Tools\nribItem.Text=Start\nnodot=ignored\n");
            var screen = new TestScreen();

            // Showing the form loads the screen and DoEvents lets the load finish. Disposing the
            // form afterwards does not undo the values read below.
            using (var form = new Form())
            {
                form.Controls.Add(screen);
                form.Show();
                Application.DoEvents();
            }

            Assert.Equal(System.Drawing.Color.Red, screen.BackColor);
            Assert.Equal("translated", screen.lblNested.Text);
            Assert.Equal(System.Drawing.Color.Blue, screen.lblNested.ForeColor);
            Assert.Equal("File", screen.mnuFile.Text);
            Assert.Equal("Run", screen.tsbRun.Text);
            Assert.Equal("Home", screen.ribbon.Tabs[0].Text);
            Assert.Equal("Tools", screen.ribbon.Tabs[0].Panels[0].Text);
            Assert.Equal("Start", screen.ribbon.Tabs[0].Panels[0].Items[0].Text);
        }

        [Fact]
        public void DockContentBase_OnFirstShown_AppliesSettingsAndTranslations_CloseHides()
        {
            string name = typeof(TestDock).FullName;
            TestHelp.Write($"Locale/English/{name}.xml", "<ViewState><ViewList>" +
                Setting("this", "Text", "Dock title") + Setting("lblTitle", "Text", "saved") + "</ViewList></ViewState>");
            TestHelp.Write($"Locale/English/{name}.txt", "lblTitle.Text=translated\n");
            var dock = new TestDock();

            dock.Show();
            Application.DoEvents();
            Assert.Equal("Dock title", dock.Text);
            Assert.Equal("translated", dock.lblTitle.Text);

            // Close is expected to hide the window rather than dispose it, so the same instance
            // can be shown again.
            dock.Close();
            Application.DoEvents();
            Assert.False(dock.Visible, "visible");
            Assert.False(dock.IsDisposed, "disposed");
            dock.Show();
            Application.DoEvents();
            Assert.True(dock.Visible);
            // Close does not dispose the window, so the test disposes it itself.
            dock.Dispose();
        }

        [Fact]
        public void MissingOrBrokenSettings_LeaveTheScreenAsDesigned()
        {
            string name = typeof(TestScreen).FullName;
            // The settings file is cut off and the translation file is removed.
            TestHelp.Write($"Locale/English/{name}.xml", "<ViewState><ViewList>");
            TestHelp.Delete($"Locale/English/{name}.txt");
            var screen = new TestScreen { BackColor = System.Drawing.Color.White };
            screen.lblNested.Text = "designed";

            // UpdateView applies settings and translations without a load, and here it leaves the
            // designed text and colour unchanged.
            screen.UpdateView();

            Assert.Equal("designed", screen.lblNested.Text);
            Assert.Equal(System.Drawing.Color.White, screen.BackColor);
        }
    }
}
