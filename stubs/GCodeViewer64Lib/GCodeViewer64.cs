// Stand-in for the GCodeViewer64 G-code viewer (a renderer that cannot be had here): a window that loads
// a G-code file, shows its name, line count and layer count (the distinct Z heights at which a move
// extrudes), and raises printButton and saveButton from its Print and Save buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GCodeViewer64Lib
{
    [ProgId("GCodeViewer64.GCodeViewer64")]
    public class GCodeViewer64 : Form
    {
        public event IGCodeViewer64Events_printButtonEventHandler printButton;
        public event IGCodeViewer64Events_saveButtonEventHandler saveButton;

        private readonly Label summary = new Label();

        public int LayerCount { get; private set; }
        public int LineCount { get; private set; }
        public string FileName { get; private set; }

        public GCodeViewer64()
        {
            Text = "G-code Viewer";
            ClientSize = new System.Drawing.Size(360, 150);
            summary.SetBounds(12, 12, 336, 80);
            Button print = new Button { Text = "Print" }, save = new Button { Text = "Save" };
            print.SetBounds(180, 108, 80, 28);
            save.SetBounds(268, 108, 80, 28);
            print.Click += (s, e) => PressPrint();
            save.Click += (s, e) => PressSave();
            Controls.AddRange(new Control[] { summary, print, save });
        }

        public bool LoadGcodeFile(string path)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path);
            }
            catch (Exception)
            {
                return false;
            }
            HashSet<double> layers = new HashSet<double>();
            bool relative = false;
            double z = 0, e = 0;
            foreach (string raw in lines)
            {
                string code = raw.Split(';')[0].ToUpperInvariant();
                string[] words = code.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "M82" || words[0] == "M83")
                    relative = words[0] == "M83";
                bool move = words[0] == "G0" || words[0] == "G1", xy = false, extrudes = false;
                foreach (string w in words)
                {
                    double v;
                    NumberStyles style = NumberStyles.Float;
                    if (w.Length < 2 || !double.TryParse(w.Substring(1), style, CultureInfo.InvariantCulture, out v))
                        continue;
                    if (move && w[0] == 'Z')
                        z = v;
                    else if (move && (w[0] == 'X' || w[0] == 'Y'))
                        xy = true;
                    else if (w[0] == 'E' && (move || words[0] == "G92"))
                    {
                        extrudes = move && (relative ? v > 0 : v > e);
                        e = relative ? 0 : v;
                    }
                }
                if (xy && extrudes)
                    layers.Add(z);
            }
            FileName = Path.GetFileName(path);
            LineCount = lines.Length;
            LayerCount = layers.Count;
            summary.Text = string.Format("File: {0}\nLines: {1}\nLayers: {2}", FileName, LineCount, LayerCount);
            return true;
        }

        public void PressPrint()
        {
            if (printButton != null)
                printButton();
        }

        public void PressSave()
        {
            if (saveButton != null)
                saveButton();
        }
    }
}
