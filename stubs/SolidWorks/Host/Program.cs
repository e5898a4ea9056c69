// The SolidWorks stand-in's start: loads the add-in into a plain host window.
using System;
using System.Windows.Forms;

namespace SolidWorks.Host
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new Form());
        }
    }
}
