using System;
using System.IO;
using System.Windows.Forms;
using UniForm.Views;
using UniLib.DataDef;

namespace Workstation
{
    /// <summary>
    /// An example workstation: signs the user in, then shows the main window. The instrument's
    /// readings come from the file named on the command line, or the sample beside the program.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string readings = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "readings.csv");
            Application.EnableVisualStyles();
            UserInterfaceForm.GetInstance().IsReadable(UserPermitItemDef.DeviceDataView);
            Application.Run(new MainWindow(new Readings(readings)));
        }
    }
}
