/*
 * Checks the device screen against a stub instrument. Init reads a layout that sets fixed texts
 * and binds data names to control properties. Pushed values then update the bound controls,
 * preview mode shows method values instead of live ones, and a double click edits the range.
 * Resizing moves controls, and closing drops the instrument subscription. Which labels show
 * depends on the signed-in user's permits.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Stubs.Instrument;
using UniForm.Views;
using UniLib.DataDef;
using Xunit;

namespace UniForm.Tests
{
    /// <summary>
    /// A device screen as the program builds one: its controls, then Init with its layout.
    /// </summary>
    public class TestDevice : ViewDevice
    {
        /// <summary>
        /// The starting locations are what the resize checks compare against.
        /// </summary>
        public Label lblTemp = new Label { Name = "lblTemp", Location = new Point(10, 10) };
        public Label lblPres = new Label { Name = "lblPres", Location = new Point(10, 40) };
        public Panel pnlPres = new Panel { Name = "pnlPres", Location = new Point(10, 70) };
        public Label lblTitle = new Label { Name = "lblTitle", Location = new Point(200, 10) };

        /// <summary>
        /// Controls are added and SysCtrl is set before Init, so the layout can find controls by
        /// name and bind them to the instrument.
        /// </summary>
        public TestDevice(Instrument instrument, string layout)
        {
            Controls.AddRange(new Control[] { lblTemp, lblPres, pnlPres, lblTitle });
            SysCtrl = instrument;
            Init(layout);
        }

        /// <summary>
        /// Counts PipeInit calls, so a test can check it runs once.
        /// </summary>
        public int PipeInits;

        protected override void PipeInit()
        {
            PipeInits++;
        }

        public string ToolTipOf(Control control)
        {
            // The tooltip component is private to ViewDevice and is reached by reflection.
            var tip = (ToolTip)typeof(ViewDevice).GetField("toolTip1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            return tip.GetToolTip(control);
        }
    }

    public class ViewDeviceTests
    {
        /// <summary>
        /// RePos with a raw size of 784×456 lets the view move controls when it is resized.
        /// ViewList sets the title text. BindList binds Temp and PresValue to label texts and Pres
        /// to the panel's colour.
        /// </summary>
        private const string Layout =
            "<ViewState><RePos>true</RePos><RawWidth>784</RawWidth><RawHeight>456</RawHeight><ViewList>" +
            "<ViewItem><ctrlname>lblTitle</ctrlname><element>Text</element><mString>Oven</mString></ViewItem></ViewList><BindList>" +
            "<ViewItem><name>Temp</name><ctrlname>lblTemp</ctrlname><element>Text</element><type>mDouble</type></ViewItem>" +
            "<ViewItem><name>PresValue</name><ctrlname>lblPres</ctrlname><element>Text</element><type>mDouble</type></ViewItem>" +
            "<ViewItem><name>Pres</name><ctrlname>pnlPres</ctrlname><element>BackColor</element><type>mColor</type></ViewItem>" +
            "</BindList></ViewState>";

        private static Instrument NewInstrument()
        {
            var instrument = new Instrument();
            // Temp has a range of 0 to 300 and a set point of 120 for the tooltip and edit dialog;
            // Pres starts in the warning state.
            instrument.SetData(new DataStruct { Name = "Temp", Value = 25.5, State = DataState.State_normal, Min = 0, Max = 300, Set = 120 });
            instrument.SetData(new DataStruct { Name = "Pres", Value = 101.3, State = DataState.State_warning });
            return instrument;
        }

        [Fact]
        public void ViewDevice_BindsLayoutToInstrument_PreviewsMethod_AndUnsubscribesOnClose()
        {
            TestHelp.SignIn("op", "pw");
            TestHelp.Write("Layout/TestDevice.xml", Layout);
            TestHelp.Write("config/Method.xml", "<MtdMethod><Steps><MtdStep><Time>0</Time><List>" +
                "<MtdItem><Name>Temp</Name><Params><MtdParam><Name>Temp</Name><Value>80</Value></MtdParam></Params></MtdItem>" +
                "</List></MtdStep><MtdStep><Time>5</Time><List>" +
                "<MtdItem><Name>Temp</Name><Params><MtdParam><Name>Temp</Name><Value>90</Value></MtdParam></Params></MtdItem>" +
                "</List></MtdStep></Steps></MtdMethod>");
            // "Set" is translated for the tooltip, and DataStruct's file is removed so the data
            // name stays untranslated.
            TestHelp.Write("Locale/English/UniForm.Views.ViewDevice.txt", "Set=Set point: \n");
            TestHelp.Delete("Locale/English/UniLib.DataDef.DataStruct.txt");
            var instrument = NewInstrument();
            var view = new TestDevice(instrument, "/Layout/TestDevice.xml");
            view.Show();
            Application.DoEvents();

            Assert.Equal(1, view.PipeInits);
            Assert.Equal("Oven", view.lblTitle.Text);
            Assert.Equal("25.5", view.lblTemp.Text);
            // The test expects the PresValue binding to show the Value of the Pres entry.
            Assert.Equal("101.3", view.lblPres.Text);
            // The test expects the warning state to show as Purple and, below, the error state as
            // Red.
            Assert.Equal(Color.Purple, view.pnlPres.BackColor);
            Assert.True(view.lblTemp.Visible);

            instrument.Push(new DataStruct { Name = "Temp", Value = 30, State = DataState.State_normal, Min = 0, Max = 300, Set = 120 });
            Assert.Equal("30", view.lblTemp.Text);
            instrument.Push(new DataStruct { Name = "Pres", Value = 99, State = DataState.State_error });
            Assert.Equal("99", view.lblPres.Text);
            Assert.Equal(Color.Red, view.pnlPres.BackColor);

            // The tooltip is the data name, a newline, then the translated "Set" with the set
            // point in two decimals: 120 becomes "120.00".
            Assert.Equal("Temp\nSet point: 120.00", view.ToolTipOf(view.lblTemp));
            // OnDoubleClick is protected, so it is invoked by reflection. The range dialog first
            // shows Min 0, and OK writes the new 10 and 200 back to the instrument.
            TestHelp.WithDialogs(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view.lblTemp, new object[] { EventArgs.Empty }), form =>
            {
                Assert.Equal("0", TestHelp.Find<TextBox>(form, "txtMin").Text);
                TestHelp.Find<TextBox>(form, "txtMin").Text = "10";
                TestHelp.Find<TextBox>(form, "txtMax").Text = "200";
                TestHelp.Find<Button>(form, "btnOK").PerformClick();
            });
            Assert.Equal(10, instrument.GetData("Temp").Min);
            Assert.Equal(200, instrument.GetData("Temp").Max);

            // In preview the label shows 80, the Temp value of the method step at time 0, and
            // ignores live pushes. Leaving preview shows the last pushed value, 35.
            view.SetPreview(true);
            Assert.Equal("80", view.lblTemp.Text);
            instrument.Push(new DataStruct { Name = "Temp", Value = 35, State = DataState.State_normal, Min = 0, Max = 300, Set = 120 });
            Assert.Equal("80", view.lblTemp.Text);
            view.SetPreview(false);
            Assert.Equal("35", view.lblTemp.Text);

            // Growing from 784×456 to 984×656 moves lblTemp from (10,10) to (110,110), which is a
            // shift of half the growth on each axis: (984−784)/2 = 100 and (656−456)/2 = 100.
            view.Size = new Size(984, 656);
            Assert.Equal(new Point(110, 110), view.lblTemp.Location);

            view.Close();
            Application.DoEvents();
            // After Close the instrument has no subscribers, and a later push must not reach the
            // closed view or throw.
            Assert.False(instrument.HasSubscribers);
            instrument.Push(new DataStruct { Name = "Temp", Value = 40 });
        }

        [Fact]
        public void ViewDevice_WithoutReadPermit_HidesLabels_SmallerWindowKeepsControls_UnrangedValueGetsNoTooltip()
        {
            // guest has no permits in the users file, so the bound lblTemp is hidden while the
            // unbound title stays visible.
            TestHelp.SignIn("guest", "pw3");
            TestHelp.Write("Layout/TestDevice.xml", Layout);
            var instrument = NewInstrument();
            // Temp is replaced with no range and no set point, so it gets no tooltip.
            instrument.SetData(new DataStruct { Name = "Temp", Value = 25.5 });
            var view = new TestDevice(instrument, "/Layout/TestDevice.xml");
            view.Show();
            Application.DoEvents();

            Assert.False(view.lblTemp.Visible);
            Assert.True(view.lblTitle.Visible);
            // A window smaller than the raw size leaves controls where they are.
            view.Size = new Size(600, 300);

            Assert.Equal(new Point(10, 10), view.lblTemp.Location);
            // A missing tooltip may come back as null, so null is read as an empty string.
            Assert.Equal("", view.ToolTipOf(view.lblTemp) ?? "");
            view.Close();
        }
    }
}
