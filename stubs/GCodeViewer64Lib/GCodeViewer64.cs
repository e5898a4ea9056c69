// Stand-in for the GCodeViewer64 G-code viewer (a renderer that cannot be had here).
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GCodeViewer64Lib
{
    [ProgId("GCodeViewer64.GCodeViewer64")]
    public class GCodeViewer64 : Form
    {
        public event IGCodeViewer64Events_printButtonEventHandler printButton;
        public event IGCodeViewer64Events_saveButtonEventHandler saveButton;

        public bool LoadGcodeFile(string path) { throw new NotImplementedException(); }
    }
}
