/*
 * Builds the device screen's labels, preview box and carrier-gas diagram in code, gives the screen
 * the instrument, then loads its layout; PipeInit links the diagram controls kind by kind. The
 * diagram's parts meet by coordinates. The arrow's tip at (20 + 30, 197 + 12 / 2) = (50, 203) is
 * pipeIn's top-left corner. The column's right end at (214 + 160, 296 + 16 / 2) = (374, 304) is
 * where pipeOut starts.
 */
using System.Drawing;
using System.Windows.Forms;
using UniForm.Controls;
using UniForm.Controls.AutoFill.AbstractFactory;
using UniForm.Controls.AutoFill.Help;
using UniForm.Views;
using UniLib.Modules;

namespace Workstation
{
    /// <summary>
    /// The device screen: a carrier-gas diagram whose arrow follows the flow label, and labels bound to
    /// the instrument through Layout/Device.xml. Preview shows the method's values at its start.
    /// </summary>
    internal class DeviceScreen : ViewDevice
    {
        public DeviceScreen(ISysCtrl instrument)
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            Text = "Device";
            var chkPreview = new CheckBox { Name = "chkPreview", Location = new Point(600, 20), AutoSize = true, Text = "Preview" };
            // The box's state goes straight to SetPreview each time it changes.
            chkPreview.CheckedChanged += (s, e) => SetPreview(chkPreview.Checked);
            Controls.AddRange(new Control[]
            {
                new Label { Name = "lblFlowName", Location = new Point(20, 20), AutoSize = true },
                new Label { Name = "lblFlow", Location = new Point(120, 20), AutoSize = true },
                new Label { Name = "lblTempName", Location = new Point(20, 45), AutoSize = true },
                new Label { Name = "lblTemp", Location = new Point(120, 45), AutoSize = true },
                new Label { Name = "lblPresName", Location = new Point(20, 70), AutoSize = true },
                new Label { Name = "lblPres", Location = new Point(120, 70), AutoSize = true },
                new Panel { Name = "pnlPres", Location = new Point(200, 70), Size = new Size(16, 16) },
                chkPreview,
                new PipeArrow { Name = "arrowCarrier", Location = new Point(20, 197), Size = new Size(30, 12), ForeColor = Color.RoyalBlue, Text = "lblFlow" },
                new Pipeline { Name = "pipeIn", Pipetype = Pipeline.PipeType.TYPE_0, Location = new Point(50, 203), Size = new Size(150, 6) },
                new Pipeline { Name = "teeSplit", Pipetype = Pipeline.PipeType.TYPE_9, Location = new Point(194, 203), Size = new Size(40, 30), Text = "1,2" },
                new Pipeline { Name = "pipeToValve", Pipetype = Pipeline.PipeType.TYPE_0, Location = new Point(234, 203), Size = new Size(120, 6) },
                new Valve { Name = "valveInject", Location = new Point(348, 176), Size = new Size(60, 60) },
                new Pipeline { Name = "pipeDown", Pipetype = Pipeline.PipeType.TYPE_1, Location = new Point(214, 227), Size = new Size(6, 80) },
                new Column { Name = "column", Location = new Point(214, 296), Size = new Size(160, 16), Diameter = 8 },
                new Pipeline { Name = "pipeOut", Pipetype = Pipeline.PipeType.TYPE_0, Location = new Point(374, 304), Size = new Size(150, 6) },
            });
            // All controls are added and the instrument is set before Init is given the layout
            // path, so they exist when it runs.
            SysCtrl = instrument;
            Init("/Layout/Device.xml");
        }

        protected override void PipeInit()
        {
            // The cache is cleared before any kind is linked, as the tab-page relink also does.
            ControlsHelp.ClearCache();
            var factory = (UniViewFactory)FactoryProducer.GetFactory("IUniView");
            // Pipes are linked first, and the valve linker reads the pipe views when it pairs
            // ports. This screen has no switch valve, pump or tab control, so those kinds are not
            // linked.
            factory.GetsObject("Pipeline").SetLink(this, typeof(Pipeline));
            factory.GetsObject("Valve").SetLink(this, typeof(Valve));
            factory.GetsObject("Column").SetLink(this, typeof(Column));
            factory.GetsObject("PipeArrow").SetLink(this, typeof(PipeArrow));
        }
    }
}
