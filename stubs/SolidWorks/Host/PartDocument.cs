// The SolidWorks stand-in (a CAD host that can't be had here): a part document opened from an STL file
// in millimetres, with its one model view, its model-view tab strip ("Model" plus the add-ins' control
// tabs) and its STL export.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Host
{
    public class PartDocument : ModelDoc2, PartDoc, ModelDocExtension, ModelViewManager
    {
        readonly SldWorksHost host;
        int blocking = (int)swBlockingStates_e.swNoBlock;

        public readonly string PathName;
        /// <summary>Each triangle: normal, then three vertices, in millimetres.</summary>
        public readonly List<float[]> Triangles;
        public readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        public readonly PartView View = new PartView();

        public PartDocument(SldWorksHost host, string path)
        {
            this.host = host;
            PathName = path;
            Triangles = ReadStl(path);
            TabPage model = new TabPage("Model");
            model.Controls.Add(new Label { Text = GetTitle() + ": " + Triangles.Count + " triangles", AutoSize = true, Location = new Point(10, 10) });
            Tabs.TabPages.Add(model);
        }

        public string[] TabNames
        {
            get { return Tabs.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray(); }
        }

        internal void Destroy()
        {
            SldWorksHost.Raise(View.destroyNotify2, (int)swDestroyNotifyType_e.swDestroyNotifyDestroy);
            SldWorksHost.Raise(DestroyNotify);
            Tabs.Dispose();
        }

        #region ModelDoc2
        public string GetTitle()
        {
            return Path.GetFileName(PathName);
        }

        int IModelDoc2.GetType()
        {
            return (int)swDocumentTypes_e.swDocPART;
        }

        public void SetBlockingState(int StateIn) { blocking = StateIn; }
        public void ResetBlockingState() { blocking = (int)swBlockingStates_e.swNoBlock; }
        public int GetBlockingState() { return blocking; }
        public object GetFirstModelView() { return View; }
        /// <summary>
        /// Selection is not modelled in this stub, so the call does nothing, unlike SolidWorks,
        /// which clears the current selection.
        /// </summary>
        public void ClearSelection2(bool All) { }
        public ModelViewManager ModelViewManager { get { return this; } }
        public ModelDocExtension Extension { get { return this; } }

        public object GetNext()
        {
            return host.NextDocument(this);
        }

        public event DPartDocEvents_DestroyNotifyEventHandler DestroyNotify;
        /// <summary>
        /// The accessors discard the handler, so this event never fires in this stub, unlike
        /// SolidWorks, which raises it when the selection changes.
        /// </summary>
        public event DPartDocEvents_NewSelectionNotifyEventHandler NewSelectionNotify { add { } remove { } }
        #endregion

        #region ModelDocExtension, ModelViewManager
        /// <summary>Writes the part's mesh as binary STL; other formats fail.</summary>
        public bool SaveAs(string Name, int Version, int Options, object ExportData, ref int Errors, ref int Warnings)
        {
            Warnings = 0;
            Errors = 1;
            if (!Name.EndsWith(".stl", StringComparison.OrdinalIgnoreCase))
                return false;
            try
            {
                using (BinaryWriter w = new BinaryWriter(File.Create(Name)))
                {
                    w.Write(new byte[80]);
                    w.Write((uint)Triangles.Count);
                    foreach (float[] t in Triangles)
                    {
                        foreach (float f in t)
                            w.Write(f);
                        w.Write((ushort)0);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
            Errors = 0;
            return true;
        }

        /// <summary>Creates the control whose [ProgId] is ControlName in a new tab, activates it and returns it.</summary>
        public object AddControl3(string Name, string ControlName, string BstrLicKey, bool SplitWindow)
        {
            Type type = FindProgId(ControlName);
            if (type == null)
                return null;
            Control control = (Control)Activator.CreateInstance(type);
            control.Dock = DockStyle.Fill;
            TabPage page = new TabPage(Name);
            page.Controls.Add(control);
            Tabs.TabPages.Add(page);
            Tabs.SelectedTab = page;
            return control;
        }

        public bool DeleteControlTab(string Name)
        {
            TabPage page = Tabs.TabPages.Cast<TabPage>().Skip(1).FirstOrDefault(t => t.Text == Name);
            if (page == null)
                return false;
            Tabs.TabPages.Remove(page);
            page.Dispose();
            return true;
        }

        public bool ActivateModelTab()
        {
            Tabs.SelectedIndex = 0;
            return true;
        }
        #endregion

        static Type FindProgId(string progId)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.GlobalAssemblyCache && !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                Type found = types.FirstOrDefault(t => t != null && t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(p => p.Value == progId));
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Reads a binary or ASCII STL file.</summary>
        static List<float[]> ReadStl(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            List<float[]> triangles = new List<float[]>();
            if (bytes.Length >= 84 && 84 + 50L * BitConverter.ToUInt32(bytes, 80) == bytes.Length)
            {
                for (int i = 84; i < bytes.Length; i += 50)
                    triangles.Add(Enumerable.Range(0, 12).Select(k => BitConverter.ToSingle(bytes, i + 4 * k)).ToArray());
                return triangles;
            }
            float[] current = null;
            int n = 0;
            foreach (string line in Encoding.ASCII.GetString(bytes).Split('\n'))
            {
                string[] w = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 5 && w[0] == "facet" && w[1] == "normal")
                {
                    current = new float[12];
                    triangles.Add(current);
                    n = 0;
                }
                else if (w.Length == 4 && w[0] == "vertex" && current != null && n < 9)
                {
                    n += 3;
                }
                else
                {
                    continue;
                }
                for (int k = 0; k < 3; k++)
                    current[n + k] = float.Parse(w[w.Length - 3 + k], CultureInfo.InvariantCulture);
            }
            if (triangles.Count == 0)
                throw new InvalidDataException(path + " is not an STL file");
            return triangles;
        }
    }

    public class PartView : ModelView
    {
        internal DModelViewEvents_DestroyNotify2EventHandler destroyNotify2;

        public object GetNext()
        {
            // Each part has only its one view in this stub, so this always gives null, where
            // SolidWorks would return the next model view.
            return null;
        }

        public event DModelViewEvents_DestroyNotify2EventHandler DestroyNotify2
        {
            add { destroyNotify2 += value; }
            remove { destroyNotify2 -= value; }
        }

        /// <summary>
        /// The handler is discarded and nothing repaints, so this event never fires in this stub,
        /// unlike SolidWorks, which raises it on repaint.
        /// </summary>
        public event DModelViewEvents_RepaintNotifyEventHandler RepaintNotify { add { } remove { } }
    }
}
