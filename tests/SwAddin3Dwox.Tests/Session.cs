/*
 * Builds the host with the add-in connected, writes ASCII STL cubes to open as parts, and exposes
 * the open page, its handler and the viewer. Dispose undoes each step in reverse: it cancels the
 * page, closes the part, disconnects and disposes the host.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SolidWorks.Host;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    /// <summary>
    /// The host stand-in with the add-in loaded as SolidWorks.exe loads it, an STL part open and, after
    /// StartPrint3D, the "Print 3D" page. Use it on the UI thread (Ui.Run).
    /// </summary>
    public class Session : IDisposable
    {
        public SldWorksHost Host = new SldWorksHost();
        public SwAddin Addin = new SwAddin();
        public PartDocument Part;

        public Session()
        {
            // The add-in is connected with a cookie of 1.
            Addin.ConnectToSW(Host, 1);
        }

        public PmPage Page
        {
            // Null while no page is open.
            get { return Host.ActivePage; }
        }

        public PrintHandler Handler
        {
            // Throws if no page is open.
            get { return (PrintHandler)Host.ActivePage.Handler; }
        }

        public STLViewer64Lib.STLViewer64 Viewer
        {
            get { return Addin.stlViewer.GetViewer; }
        }

        public static string WriteCube(string name, double size)
        {
            string path = Path.Combine(Path.GetTempPath(), "parts", name + ".stl");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Vertex i takes x, y and z from bits 0, 1 and 2 of i; for example, 5 (binary 101)
            // gives (size, 0, size).
            double[][] v = Enumerable.Range(0, 8).Select(i => new[] { (i & 1) * size, (i >> 1 & 1) * size, (i >> 2 & 1) * size }).ToArray();
            // Twelve triangles, two per cube face, each as three vertex indices.
            int[] faces = { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
            StringBuilder stl = new StringBuilder("solid cube\n");
            for (int f = 0; f < faces.Length; f += 3)
            {
                stl.Append("facet normal 0 0 0\nouter loop\n");
                for (int k = 0; k < 3; k++)
                    stl.Append(string.Format(CultureInfo.InvariantCulture, "vertex {0} {1} {2}\n", v[faces[f + k]][0], v[faces[f + k]][1], v[faces[f + k]][2]));
                stl.Append("endloop\nendfacet\n");
            }
            File.WriteAllText(path, stl.Append("endsolid cube\n").ToString());
            return path;
        }

        public Session StartPrint3D(string name = "cube", double size = 20)
        {
            Part = Host.OpenPart(WriteCube(name, size));
            // Each session that starts printing must end up with the page open.
            Assert.True(Host.RunCommand("Print3D"));
            Assert.NotNull(Page);
            return this;
        }

        public void Dispose()
        {
            // The page is cancelled before the part is closed, so the part's tabs are restored
            // first.
            if (Host.ActivePage != null)
                Host.ActivePage.PressCancel();
            if (Part != null)
                Host.ClosePart(Part);
            Addin.DisconnectFromSW();
            Host.Dispose();
        }
    }
}
