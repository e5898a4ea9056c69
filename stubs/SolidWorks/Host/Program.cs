// The SolidWorks stand-in (a CAD host that can't be had here): its start loads the add-in into the
// host window, opens the STL file given as argument as a part and unloads the add-in on exit.
using System;
using System.Windows.Forms;

namespace SolidWorks.Host
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            SldWorksHost host = new SldWorksHost();
            SwAddin3Dwox.SwAddin addin = new SwAddin3Dwox.SwAddin();
            addin.ConnectToSW(host, 1);
            if (args.Length > 0)
                host.OpenPart(args[0]);
            Application.Run(host);
            addin.DisconnectFromSW();
        }
    }
}
