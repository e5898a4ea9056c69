// Stand-in for the STLViewer64 3D viewer control (a renderer that cannot be had here): it loads binary and
// ASCII STL into volumes with scale and rotation, answers sizes in mm, checks the bed size, writes the
// transformed volumes to one STL and a PNG thumbnail, and draws a plain top view of the bed and the volumes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace STLViewer64Lib
{
    [ProgId("STLViewer64.STLViewer64")]
    public class STLViewer64 : UserControl
    {
        public event ISTLViewer64Events_VolumeSelectedEventHandler VolumeSelected;
        public event ISTLViewer64Events_updateSignalEventHandler updateSignal;
        public event ISTLViewer64Events_ChangeRotateValueEventHandler ChangeRotateValue;
        public event ISTLViewer64Events_SetAllMenuEnabledEventHandler SetAllMenuEnabled;

        class Volume
        {
            public double[] Mesh;                       // 9 values a triangle, centred on its box centre
            public double[] Scale = { 1, 1, 1 };        // factors along the mesh's own X, Y, Z
            public double[] Rot = new double[3];        // absolute angles about X, then Y, then Z (radians)
        }

        static readonly double[][] TopView = { new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 } };
        static readonly double[][] IsoView =
        {
            new double[] { 0.7071, 0.7071, 0 }, new double[] { -0.4082, 0.4082, 0.8165 }, new double[] { 0.5774, -0.5774, 0.5774 }
        };
        static readonly double[] Light = { 0.4, -0.3, 0.866 };

        readonly List<Volume> volumes = new List<Volume>();
        readonly List<KeyValuePair<int, PointF[]>> drawn = new List<KeyValuePair<int, PointF[]>>();
        int selected = -1;
        double bedW = 200, bedD = 200, bedH = 200;
        int restrictFrontUpper, restrictRearQuad, camDistance, camHeight;
        string machineProfilePath;
        Color color = Color.FromArgb(230, 240, 50);

        public STLViewer64()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            ContextMenuStrip = new ContextMenuStrip();
            AddRotateItem("Rotate X 90°", 1, 0, 0);
            AddRotateItem("Rotate Y 90°", 0, 1, 0);
            AddRotateItem("Rotate Z 90°", 0, 0, 1);
        }

        void AddRotateItem(string text, double x, double y, double z)
        {
            ContextMenuStrip.Items.Add(text, null, (s, e) =>
            {
                if (selected >= 0)
                    ChangeRotateValue?.Invoke(Math.PI / 2, x, y, z);
            });
        }

        public bool LoadModelFile(string path)
        {
            SetAllMenuEnabled?.Invoke(false);
            double[] mesh = ReadStl(path);
            if (mesh != null)
            {
                volumes.Add(new Volume { Mesh = mesh });
                selected = volumes.Count - 1;
                Invalidate();
            }
            SetAllMenuEnabled?.Invoke(true);
            if (mesh == null)
                return false;
            updateSignal?.Invoke();
            return true;
        }

        // Binary when the size matches the triangle count in the header, ASCII otherwise; null when unreadable.
        static double[] ReadStl(string path)
        {
            var v = new List<double>();
            try
            {
                byte[] data = File.ReadAllBytes(path);
                if (data.Length >= 84 && data.Length == 84 + 50L * BitConverter.ToUInt32(data, 80))
                {
                    for (int at = 84; at < data.Length; at += 50)
                        for (int k = 0; k < 9; k++)
                            v.Add(BitConverter.ToSingle(data, at + 12 + 4 * k));
                }
                else
                {
                    string[] w = Encoding.ASCII.GetString(data).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i + 3 < w.Length; i++)
                        if (w[i] == "vertex")
                            for (int k = 1; k <= 3; k++)
                                v.Add(double.Parse(w[i + k], NumberStyles.Float, CultureInfo.InvariantCulture));
                }
            }
            catch (Exception)
            {
                return null;
            }
            if (v.Count == 0 || v.Count % 9 != 0)
                return null;
            double[] mesh = v.ToArray(), box = Box(mesh);
            for (int i = 0; i < mesh.Length; i++)
                mesh[i] -= (box[i % 3] + box[i % 3 + 3]) / 2;
            return mesh;
        }

        static double[] Box(double[] p)
        {
            double[] b = { double.MaxValue, double.MaxValue, double.MaxValue, double.MinValue, double.MinValue, double.MinValue };
            for (int i = 0; i < p.Length; i++)
            {
                b[i % 3] = Math.Min(b[i % 3], p[i]);
                b[i % 3 + 3] = Math.Max(b[i % 3 + 3], p[i]);
            }
            return b;
        }

        static void Rotate(double[] rot, ref double x, ref double y, ref double z)
        {
            double c = Math.Cos(rot[0]), s = Math.Sin(rot[0]), t = y * c - z * s;
            z = y * s + z * c; y = t;
            c = Math.Cos(rot[1]); s = Math.Sin(rot[1]); t = x * c + z * s;
            z = z * c - x * s; x = t;
            c = Math.Cos(rot[2]); s = Math.Sin(rot[2]); t = x * c - y * s;
            y = x * s + y * c; x = t;
        }

        // Scaled, rotated, then moved so that its box is centred on the bed and rests on it (min z = 0).
        double[] Placed(Volume v)
        {
            var p = new double[v.Mesh.Length];
            for (int i = 0; i < p.Length; i += 3)
            {
                double x = v.Mesh[i] * v.Scale[0], y = v.Mesh[i + 1] * v.Scale[1], z = v.Mesh[i + 2] * v.Scale[2];
                Rotate(v.Rot, ref x, ref y, ref z);
                p[i] = x; p[i + 1] = y; p[i + 2] = z;
            }
            double[] b = Box(p), shift = { bedW / 2 - (b[0] + b[3]) / 2, bedD / 2 - (b[1] + b[4]) / 2, -b[2] };
            for (int i = 0; i < p.Length; i++)
                p[i] += shift[i % 3];
            return p;
        }

        double SelectedSize(int axis)
        {
            if (selected < 0)
                return 0;
            double[] b = Box(Placed(volumes[selected]));
            return b[axis + 3] - b[axis];
        }

        public bool CheckExistsObject() { return volumes.Count > 0; }
        public int GetSelectedVolumeIndex() { return selected; }
        public double GetScaleX() { return selected < 0 ? 1 : volumes[selected].Scale[0]; }
        public double GetScaleX_mm() { return SelectedSize(0); }
        public double GetScaleY_mm() { return SelectedSize(1); }
        public double GetScaleZ_mm() { return SelectedSize(2); }
        public double GetRotX() { return selected < 0 ? 0 : volumes[selected].Rot[0]; }
        public double GetRotY() { return selected < 0 ? 0 : volumes[selected].Rot[1]; }
        public double GetRotZ() { return selected < 0 ? 0 : volumes[selected].Rot[2]; }

        public bool IsPrintable()
        {
            foreach (Volume v in volumes)
            {
                double[] b = Box(Placed(v));
                if (b[0] < -1e-6 || b[1] < -1e-6 || b[3] > bedW + 1e-6 || b[4] > bedD + 1e-6 || b[5] > bedH + 1e-6)
                    return false;
            }
            return true;
        }

        public void SelectedVolumeScale2(double factor, int axis, bool uniform)
        {
            if (selected < 0 || factor <= 0 || axis < 0 || axis > 2)
                return;
            for (int k = 0; k < 3; k++)
                if (uniform || k == axis)
                    volumes[selected].Scale[k] = factor;
            Invalidate();
        }

        // Uniform scales all factors in proportion; otherwise the mesh axis that turns most onto the
        // bed axis is scaled until the size on that bed axis is mm.
        public void SelectedVolumeScale2_mm(double mm, int axis, bool uniform)
        {
            if (selected < 0 || mm <= 0 || axis < 0 || axis > 2)
                return;
            Volume v = volumes[selected];
            int along = 0;
            for (int k = 1; k < 3; k++)
                if (Math.Abs(Turned(v, k)[axis]) > Math.Abs(Turned(v, along)[axis]))
                    along = k;
            for (int i = 0; i < 50; i++)
            {
                double size = SelectedSize(axis);
                if (size <= 0 || Math.Abs(size - mm) < 1e-9 * mm)
                    break;
                for (int k = 0; k < 3; k++)
                    if (uniform || k == along)
                        v.Scale[k] *= mm / size;
            }
            Invalidate();
        }

        static double[] Turned(Volume v, int k)
        {
            double[] e = { k == 0 ? 1 : 0, k == 1 ? 1 : 0, k == 2 ? 1 : 0 };
            Rotate(v.Rot, ref e[0], ref e[1], ref e[2]);
            return e;
        }

        public void SelectedVolumeRotate_X(double rad) { SetRotation(0, rad); }
        public void SelectedVolumeRotate_Y(double rad) { SetRotation(1, rad); }
        public void SelectedVolumeRotate_Z(double rad) { SetRotation(2, rad); }

        void SetRotation(int axis, double rad)
        {
            if (selected < 0)
                return;
            volumes[selected].Rot[axis] = rad;
            Invalidate();
        }

        // The getters work out the figures when asked, so these only redraw.
        public void UpdateSelectedVolumeInform_Scale() { Invalidate(); }
        public void UpdateSelectedVolumeInform_Rot() { Invalidate(); }

        public void SetBedSize(int width, int depth, int height) { bedW = width; bedD = depth; bedH = height; Invalidate(); }

        public void SetRestrictedAreaProfile(int frontUpper, int rearQuad) { restrictFrontUpper = frontUpper; restrictRearQuad = rearQuad; }
        public void SetMachineProfileFromPath(string path) { machineProfilePath = path; }
        public void ResetCamera(int distance, int height) { camDistance = distance; camHeight = height; Invalidate(); }

        public void SetColorDefaultRGB(int r, int g, int b)
        {
            Func<int, int> clamp = c => Math.Max(0, Math.Min(255, c));
            color = Color.FromArgb(clamp(r), clamp(g), clamp(b));
            Invalidate();
        }

        public int SaveModels(string path)
        {
            var all = new List<double[]>();
            int count = 0;
            foreach (Volume v in volumes)
            {
                all.Add(Placed(v));
                count += v.Mesh.Length / 9;
            }
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[80]);
                w.Write((uint)count);
                foreach (double[] p in all)
                    for (int i = 0; i < p.Length; i += 9)
                    {
                        foreach (double n in Normal(p, i))
                            w.Write((float)n);
                        for (int k = 0; k < 9; k++)
                            w.Write((float)p[i + k]);
                        w.Write((ushort)0);
                    }
            }
            return volumes.Count;
        }

        public bool SaveThumbnail(string path)
        {
            if (volumes.Count == 0)
                return false;
            using (var bmp = new Bitmap(300, 300))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Render(g, new Rectangle(0, 0, bmp.Width, bmp.Height), IsoView, false);
                bmp.Save(path, ImageFormat.Png);
            }
            return true;
        }

        static double[] Normal(double[] p, int i)
        {
            double ax = p[i + 3] - p[i], ay = p[i + 4] - p[i + 1], az = p[i + 5] - p[i + 2];
            double bx = p[i + 6] - p[i], by = p[i + 7] - p[i + 1], bz = p[i + 8] - p[i + 2];
            double[] n = { ay * bz - az * by, az * bx - ax * bz, ax * by - ay * bx };
            double len = Math.Sqrt(n[0] * n[0] + n[1] * n[1] + n[2] * n[2]);
            return len > 0 ? new[] { n[0] / len, n[1] / len, n[2] / len } : new double[3];
        }

        static double Dot(double[] p, int i, double[] d) { return p[i] * d[0] + p[i + 1] * d[1] + p[i + 2] * d[2]; }

        // Draws the volumes (and the bed) projected on view[0] (right) and view[1] (up), far triangles first.
        void Render(Graphics g, Rectangle area, double[][] view, bool withBed)
        {
            drawn.Clear();
            double[] bed = { 0, 0, 0, bedW, 0, 0, bedW, bedD, 0, 0, bedD, 0 };
            var tris = new List<KeyValuePair<double, int[]>>();
            var placed = new List<double[]>();
            double u0 = double.MaxValue, w0 = double.MaxValue, u1 = double.MinValue, w1 = double.MinValue;
            for (int vi = 0; vi <= volumes.Count; vi++)
            {
                double[] p = vi < volumes.Count ? Placed(volumes[vi]) : bed;
                placed.Add(p);
                if (vi == volumes.Count && !withBed)
                    break;
                for (int i = 0; i < p.Length; i += 3)
                {
                    double u = Dot(p, i, view[0]), w = Dot(p, i, view[1]);
                    u0 = Math.Min(u0, u); u1 = Math.Max(u1, u); w0 = Math.Min(w0, w); w1 = Math.Max(w1, w);
                }
                if (vi < volumes.Count)
                    for (int i = 0; i < p.Length; i += 9)
                        tris.Add(new KeyValuePair<double, int[]>(Dot(p, i, view[2]) + Dot(p, i + 3, view[2]) + Dot(p, i + 6, view[2]), new[] { vi, i }));
            }
            if (u0 > u1)
                return;
            double m = 10, s = Math.Min((area.Width - 2 * m) / Math.Max(u1 - u0, 1e-9), (area.Height - 2 * m) / Math.Max(w1 - w0, 1e-9));
            double ox = area.X + (area.Width - (u1 - u0) * s) / 2, oy = area.Bottom - (area.Height - (w1 - w0) * s) / 2;
            Func<double[], int, PointF> at = (p, i) => new PointF((float)(ox + (Dot(p, i, view[0]) - u0) * s), (float)(oy - (Dot(p, i, view[1]) - w0) * s));
            if (withBed)
            {
                PointF[] corners = { at(bed, 0), at(bed, 3), at(bed, 6), at(bed, 9) };
                g.FillPolygon(Brushes.Gainsboro, corners);
                g.DrawPolygon(Pens.Gray, corners);
            }
            tris.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (var t in tris)
            {
                double[] p = placed[t.Value[0]];
                int i = t.Value[1];
                double[] n = Normal(p, i);
                double light = 0.35 + 0.65 * Math.Abs(Dot(n, 0, Light));
                PointF[] tri = { at(p, i), at(p, i + 3), at(p, i + 6) };
                using (var brush = new SolidBrush(Color.FromArgb((int)(color.R * light), (int)(color.G * light), (int)(color.B * light))))
                    g.FillPolygon(brush, tri);
                drawn.Add(new KeyValuePair<int, PointF[]>(t.Value[0], tri));
            }
            if (withBed && selected >= 0)
            {
                double[] b = Box(placed[selected]);
                double[] box = { b[0], b[1], 0, b[3], b[1], 0, b[3], b[4], 0, b[0], b[4], 0 };
                using (var pen = new Pen(Color.OrangeRed, 2))
                    g.DrawPolygon(pen, new[] { at(box, 0), at(box, 3), at(box, 6), at(box, 9) });
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Render(e.Graphics, ClientRectangle, TopView, true);
        }

        // A left click on a drawn triangle selects its volume (the last drawn, so the topmost, wins).
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            for (int k = drawn.Count - 1; k >= 0; k--)
            {
                PointF[] t = drawn[k].Value;
                double d1 = Side(e.Location, t[0], t[1]), d2 = Side(e.Location, t[1], t[2]), d3 = Side(e.Location, t[2], t[0]);
                if ((d1 >= 0 && d2 >= 0 && d3 >= 0) || (d1 <= 0 && d2 <= 0 && d3 <= 0))
                {
                    selected = drawn[k].Key;
                    Invalidate();
                    VolumeSelected?.Invoke(selected);
                    return;
                }
            }
        }

        static double Side(PointF p, PointF a, PointF b) { return (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X); }
    }
}
