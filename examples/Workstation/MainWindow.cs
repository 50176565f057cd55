/*
 * Builds the main window around one Readings object. A timer pushes its next row into the
 * instrument once a second, and the device button opens a screen on that same instrument. The
 * licence button shows the gate's result in a label.
 */
using System.Drawing;
using System.Windows.Forms;
using LorreDor;
using UniStation.ViewsDock;

namespace Workstation
{
    /// <summary>
    /// The main window: the pressure screen, a button that opens the device screen and one that runs
    /// the licence gate. Closing it ends the program.
    /// </summary>
    internal class MainWindow : DockContentBase
    {
        private readonly Readings _readings;
        private readonly Label lblLicence = new Label { Name = "lblLicence", Location = new Point(12, 230), AutoSize = true };
        private DeviceScreen _device;

        public MainWindow(Readings readings)
        {
            _readings = readings;
            HideOnClose = false;
            ClientSize = new Size(420, 270);
            var btnDevice = new Button { Name = "btnDevice", Location = new Point(12, 190), Width = 120 };
            var btnLicence = new Button { Name = "btnLicence", Location = new Point(144, 190), Width = 120 };
            btnDevice.Click += (s, e) => OpenDevice();
            btnLicence.Click += (s, e) =>
            {
                bool granted = HaspInterface.GetInstance().RunHasp(1, true, true);
                lblLicence.Text = granted ? "Licence granted" : "Licence refused";
            };
            Controls.AddRange(new Control[] { new PressureScreen { Location = new Point(12, 12) }, btnDevice, btnLicence, lblLicence });
            // A Windows Forms timer ticks on the UI thread, so PushNext runs between the screens'
            // own event handlers.
            var timer = new Timer { Interval = 1000 };
            timer.Tick += (s, e) => _readings.PushNext();
            timer.Start();
        }

        private void OpenDevice()
        {
            // A screen is reused until it has been closed and disposed; then a new one is built on
            // the same instrument.
            if (_device == null || _device.IsDisposed)
            {
                _device = new DeviceScreen(_readings.Instrument);
            }
            // Show alone leaves an open screen behind other windows; Activate brings it to the
            // front.
            _device.Show();
            _device.Activate();
        }
    }
}
