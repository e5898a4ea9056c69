// The SolidWorks stand-in (a CAD host that can't be had here): the PropertyManager page, drawn with
// WinForms controls. As in SolidWorks only the user's changes call the handler (setting a value from
// code calls nothing), on the UI thread; an exception from a callback is caught like a failed COM call,
// and one from OnClose keeps the page open. The window's controls call the public driving methods.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace SolidWorks.Host
{
    public class PmPage : IPropertyManagerPage2
    {
        readonly SldWorksHost host;
        readonly List<PmTab> tabs = new List<PmTab>();
        readonly Dictionary<int, PmControl> controls = new Dictionary<int, PmControl>();
        int shownTab = -1;

        public readonly IPropertyManagerPage2Handler9 Handler;
        public readonly string Title;
        public readonly Panel Panel = new Panel { Dock = DockStyle.Fill };
        public readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };

        public PmPage(SldWorksHost host, string title, int options, IPropertyManagerPage2Handler9 handler)
        {
            this.host = host;
            Title = title;
            Handler = handler;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            if ((options & (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_OkayButton) != 0)
                buttons.Controls.Add(NewButton("OK", (s, e) => PressOK()));
            if ((options & (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_CancelButton) != 0)
                buttons.Controls.Add(NewButton("Cancel", (s, e) => PressCancel()));
            buttons.Controls.Add(NewButton("Help", (s, e) => PressHelp()));
            Tabs.SelectedIndexChanged += (s, e) =>
            {
                if (Tabs.SelectedIndex >= 0 && Tabs.SelectedIndex != shownTab)
                    ClickTab(tabs[Tabs.SelectedIndex].Id);
            };
            Panel.Controls.Add(Tabs);
            Panel.Controls.Add(buttons);
            Panel.Controls.Add(new Label { Text = title, Dock = DockStyle.Top, Font = new Font(Control.DefaultFont, FontStyle.Bold) });
        }

        static Button NewButton(string text, EventHandler click)
        {
            Button b = new Button { Text = text, Width = 70 };
            b.Click += click;
            return b;
        }

        public PmControl GetControl(int id)
        {
            PmControl c;
            return controls.TryGetValue(id, out c) ? c : null;
        }

        public string[] TabNames
        {
            get { return tabs.Select(t => t.Page.Text).ToArray(); }
        }

        #region Driving: what the user does (the window's controls call these)
        public void SelectComboItem(int id, int item)
        {
            ((PmCombobox)controls[id]).CurrentSelection = (short)item;
            Call(() => Handler.OnComboboxSelectionChanged(id, item));
        }

        /// <summary>Value in the box's own units (metres, radians), kept in its range.</summary>
        public void SetNumber(int id, double value)
        {
            PmNumberbox box = (PmNumberbox)controls[id];
            box.Value = Math.Min(box.Maximum, Math.Max(box.Minimum, value));
            Call(() => Handler.OnNumberboxChanged(id, box.Value));
        }

        public void CheckOption(int id)
        {
            ((PmOption)controls[id]).Checked = true;
            Call(() => Handler.OnOptionCheck(id));
        }

        public void SetCheckbox(int id, bool value)
        {
            ((PmCheckbox)controls[id]).Checked = value;
            Call(() => Handler.OnCheckboxCheck(id, value));
        }

        public void PressButton(int id)
        {
            Call(() => Handler.OnButtonPress(id));
        }

        public void ClickTab(int id)
        {
            tabs.First(t => t.Id == id).Activate();
            Call(() => Handler.OnTabClicked(id));
        }

        /// <summary>True when the page closed.</summary>
        public bool PressOK()
        {
            return Finish(swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay);
        }

        public bool PressCancel()
        {
            return Finish(swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Cancel);
        }

        public void PressHelp()
        {
            Call(() => Handler.OnHelp());
        }
        #endregion

        bool Finish(swPropertyManagerPageCloseReasons_e reason)
        {
            if (!Call(() => Handler.OnClose((int)reason)))
                return false;
            host.HidePage(this);
            Call(() => Handler.AfterClose());
            return true;
        }

        static bool Call(Action callback)
        {
            try
            {
                callback();
                return true;
            }
            catch (Exception e)
            {
                SldWorksHost.Failed("PropertyManager page callback", e);
                return false;
            }
        }

        internal void Select(PmTab tab)
        {
            shownTab = tabs.IndexOf(tab);
            Tabs.SelectedTab = tab.Page;
        }

        internal PmControl AddControl(FlowLayoutPanel flow, int id, short type, string caption, short leftAlign, int options)
        {
            PmControl c;
            switch ((swPropertyManagerPageControlType_e)type)
            {
                case swPropertyManagerPageControlType_e.swControlType_Label: c = new PmLabel(this, id, caption); break;
                case swPropertyManagerPageControlType_e.swControlType_Button: c = new PmButton(this, id, caption); break;
                case swPropertyManagerPageControlType_e.swControlType_Combobox: c = new PmCombobox(this, id); break;
                case swPropertyManagerPageControlType_e.swControlType_Numberbox: c = new PmNumberbox(this, id); break;
                case swPropertyManagerPageControlType_e.swControlType_Option: c = new PmOption(this, id, caption); break;
                case swPropertyManagerPageControlType_e.swControlType_Checkbox: c = new PmCheckbox(this, id, caption); break;
                case swPropertyManagerPageControlType_e.swControlType_WindowFromHandle: c = new PmWindowFromHandle(this, id); break;
                // Other control types, such as listboxes, sliders and selection boxes, give null
                // in this stub, unlike SolidWorks, which creates them.
                default: return null;
            }
            int indent = leftAlign == (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_Indent ? 15
                : leftAlign == (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_DoubleIndent ? 30 : 0;
            c.Control.Margin = new Padding(3 + indent, 3, 3, 3);
            c.Control.Visible = (options & (int)swAddControlOptions_e.swControlOptions_Visible) != 0;
            c.Control.Enabled = (options & (int)swAddControlOptions_e.swControlOptions_Enabled) != 0;
            flow.Controls.Add(c.Control);
            controls[id] = c;
            return c;
        }

        #region IPropertyManagerPage2
        /// <summary>
        /// Bitmap and Options are ignored in this stub, so tabs never show an icon, unlike
        /// SolidWorks, which draws the given bitmap on the tab.
        /// </summary>
        public PropertyManagerPageTab AddTab(int ID, string Caption, string Bitmap, int Options)
        {
            PmTab tab = new PmTab(this, ID, Caption);
            tabs.Add(tab);
            Tabs.TabPages.Add(tab.Page);
            shownTab = Tabs.SelectedIndex;
            return tab;
        }

        /// <summary>
        /// The empty body means the page never shows a title picture, unlike SolidWorks, which
        /// shows the given bitmap in the page header.
        /// </summary>
        public void SetTitleBitmap2(string FilePathName) { }

        public void Show()
        {
            host.ShowPage(this);
        }

        public void Close(bool Okay)
        {
            Finish(Okay ? swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay : swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Cancel);
        }
        #endregion
    }

    public class PmTab : PropertyManagerPageTab
    {
        readonly PmPage page;
        readonly FlowLayoutPanel flow = NewFlow();
        public readonly int Id;
        public readonly TabPage Page;

        public PmTab(PmPage page, int id, string caption)
        {
            this.page = page;
            Id = id;
            Page = new TabPage(caption);
            flow.Dock = DockStyle.Fill;
            flow.AutoScroll = true;
            Page.Controls.Add(flow);
        }

        internal static FlowLayoutPanel NewFlow()
        {
            return new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
        }

        /// <summary>
        /// Only the Visible flag is read here; other group box options, such as starting expanded
        /// or showing a check box, have no effect, unlike in SolidWorks.
        /// </summary>
        public object AddGroupBox(int ID, string Caption, int Options)
        {
            PmGroup group = new PmGroup(page, ID, Caption);
            group.Box.Visible = (Options & (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Visible) != 0;
            flow.Controls.Add(group.Box);
            return group;
        }

        public bool Activate()
        {
            page.Select(this);
            return true;
        }
    }

    public class PmGroup : IPropertyManagerPageGroup
    {
        readonly PmPage page;
        readonly FlowLayoutPanel flow = PmTab.NewFlow();
        public readonly int Id;
        public readonly GroupBox Box;

        public PmGroup(PmPage page, int id, string caption)
        {
            this.page = page;
            Id = id;
            Box = new GroupBox { Text = caption, AutoSize = true, MinimumSize = new Size(250, 0) };
            flow.Location = new Point(3, 16);
            Box.Controls.Add(flow);
        }

        /// <summary>
        /// Tip is ignored in this stub, so controls show no tooltip, unlike SolidWorks, which shows
        /// it on hover.
        /// </summary>
        public object AddControl(int ID, short ControlType, string Caption, short LeftAlign, int Options, string Tip)
        {
            return page.AddControl(flow, ID, ControlType, Caption, LeftAlign, Options);
        }

        /// <summary>
        /// Tip is ignored in this stub as well, so this behaves exactly like AddControl.
        /// </summary>
        public object AddControl2(int ID, short ControlType, string Caption, short LeftAlign, int Options, string Tip)
        {
            return page.AddControl(flow, ID, ControlType, Caption, LeftAlign, Options);
        }
    }

    public class PmControl : IPropertyManagerPageControl
    {
        public readonly PmPage Page;
        public readonly int Id;
        public readonly Control Control;

        public PmControl(PmPage page, int id, Control control)
        {
            Page = page;
            Id = id;
            Control = control;
        }

        /// <summary>Pictures are not drawn; missing files are fine.</summary>
        public bool SetPictureLabelByName(string ColorBitmap, string MaskBitmap)
        {
            return true;
        }
    }

    public class PmLabel : PmControl, IPropertyManagerPageLabel
    {
        public PmLabel(PmPage page, int id, string caption) : base(page, id, new Label { Text = caption, AutoSize = true }) { }
    }

    public class PmButton : PmControl, IPropertyManagerPageButton
    {
        public PmButton(PmPage page, int id, string caption) : base(page, id, new Button { Text = caption, Width = 100 })
        {
            Control.Click += (s, e) => Page.PressButton(Id);
        }
    }

    public class PmCombobox : PmControl, IPropertyManagerPageCombobox
    {
        public PmCombobox(PmPage page, int id) : base(page, id, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 })
        {
            Box.SelectionChangeCommitted += (s, e) => Page.SelectComboItem(Id, Box.SelectedIndex);
        }

        public ComboBox Box
        {
            get { return (ComboBox)Control; }
        }

        public string[] Items
        {
            get { return Box.Items.Cast<object>().Select(o => o.ToString()).ToArray(); }
        }

        public void AddItems(object Texts)
        {
            Box.Items.AddRange((object[])Texts);
        }

        public void Clear()
        {
            Box.Items.Clear();
        }

        /// <summary>-1 is no selection.</summary>
        public short CurrentSelection
        {
            get { return (short)Box.SelectedIndex; }
            set { Box.SelectedIndex = value >= 0 && value < Box.Items.Count ? value : -1; }
        }
    }

    public class PmNumberbox : PmControl, IPropertyManagerPageNumberbox
    {
        double value;
        int units;
        string shown;

        public PmNumberbox(PmPage page, int id) : base(page, id, new TextBox { Width = 120 })
        {
            Minimum = double.MinValue;
            Maximum = double.MaxValue;
            Box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    Commit();
            };
            Box.Leave += (s, e) => Commit();
            Show();
        }

        public TextBox Box
        {
            get { return (TextBox)Control; }
        }

        public double Minimum { get; private set; }
        public double Maximum { get; private set; }

        /// <summary>Lengths show in mm and angles in degrees; Value holds metres and radians.</summary>
        double Scale
        {
            get { return units == (int)swNumberboxUnitType_e.swNumberBox_Length ? 1000 : units == (int)swNumberboxUnitType_e.swNumberBox_Angle ? 180 / Math.PI : 1; }
        }

        void Show()
        {
            Box.Text = shown = (value * Scale).ToString("0.####") + (units == (int)swNumberboxUnitType_e.swNumberBox_Length ? " mm" : units == (int)swNumberboxUnitType_e.swNumberBox_Angle ? " deg" : "");
        }

        void Commit()
        {
            double typed;
            if (Box.Text == shown)
                return;
            if (double.TryParse(Box.Text.Replace("mm", "").Replace("deg", "").Trim(), out typed))
                Page.SetNumber(Id, typed / Scale);
            else
                Show();
        }

        public double Value
        {
            get { return value; }
            set { this.value = value; Show(); }
        }

        /// <summary>
        /// Style and DisplayedUnit are only stored in this stub and change nothing on screen,
        /// unlike SolidWorks, where they set how the box looks and which unit it displays.
        /// </summary>
        public int Style { get; set; }
        public int DisplayedUnit { get; set; }

        /// <summary>
        /// Inclusive and the three increments are ignored in this stub, so the box has no spin
        /// arrows and the limits always count as inclusive, while SolidWorks uses the increments
        /// for its spin steps.
        /// </summary>
        public void SetRange2(int Units, double Minimum, double Maximum, bool Inclusive, double Increment, double FastIncr, double SlowIncr)
        {
            units = Units;
            this.Minimum = Minimum;
            this.Maximum = Maximum;
            Show();
        }
    }

    public class PmOption : PmControl, IPropertyManagerPageOption
    {
        public PmOption(PmPage page, int id, string caption) : base(page, id, new RadioButton { Text = caption, AutoCheck = false, AutoSize = true })
        {
            Control.Click += (s, e) => Page.CheckOption(Id);
        }

        /// <summary>Checking one option unchecks the others of its group.</summary>
        public bool Checked
        {
            get { return ((RadioButton)Control).Checked; }
            set
            {
                if (value && Control.Parent != null)
                {
                    foreach (RadioButton other in Control.Parent.Controls.OfType<RadioButton>())
                        other.Checked = false;
                }
                ((RadioButton)Control).Checked = value;
            }
        }
    }

    public class PmCheckbox : PmControl, IPropertyManagerPageCheckbox
    {
        public PmCheckbox(PmPage page, int id, string caption) : base(page, id, new CheckBox { Text = caption, AutoCheck = false, AutoSize = true })
        {
            Control.Click += (s, e) => Page.SetCheckbox(Id, !Checked);
        }

        public bool Checked
        {
            get { return ((CheckBox)Control).Checked; }
            set { ((CheckBox)Control).Checked = value; }
        }
    }

    public class PmWindowFromHandle : PmControl, IPropertyManagerPageWindowFromHandle
    {
        int height;

        public PmWindowFromHandle(PmPage page, int id) : base(page, id, new Panel { Width = 220 }) { }

        /// <summary>The hosted window, found by its handle.</summary>
        public Control Hosted { get; private set; }

        /// <summary>In dialog units, as SolidWorks has it.</summary>
        public int Height
        {
            get { return height; }
            set { height = value; Control.Height = value * 13 / 8; }
        }

        public bool SetWindowHandle(int WindowHandle)
        {
            Control window = System.Windows.Forms.Control.FromHandle(new IntPtr(WindowHandle));
            if (window == null)
                return false;
            Control.Controls.Clear();
            window.Location = Point.Empty;
            Control.Controls.Add(window);
            Hosted = window;
            return true;
        }
    }
}
