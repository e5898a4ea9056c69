// The SolidWorks stand-in (a CAD host that can't be had here): the main window and the application
// object the add-in talks to (ISldWorks and its events), with the add-ins' command groups as menus,
// the open parts and the PropertyManager page area at the left.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace SolidWorks.Host
{
    public class SldWorksHost : Form, SldWorks
    {
        readonly MenuStrip menu = new MenuStrip();
        readonly Panel docArea = new Panel { Dock = DockStyle.Fill };
        readonly Panel pageArea = new Panel { Dock = DockStyle.Left, Width = 300, Visible = false };
        readonly List<PartDocument> docs = new List<PartDocument>();
        readonly Dictionary<int, object> callbacks = new Dictionary<int, object>();
        readonly Dictionary<int, CommandGroupImpl> groups = new Dictionary<int, CommandGroupImpl>();
        PartDocument active;

        public SldWorksHost()
        {
            Text = "SolidWorks";
            Size = new Size(1100, 750);
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Open part...", null, (s, e) => OpenPartDialog());
            file.DropDownItems.Add("&Close", null, (s, e) => ClosePart(active));
            file.DropDownItems.Add("E&xit", null, (s, e) => Close());
            menu.Items.Add(file);
            Controls.Add(docArea);
            Controls.Add(pageArea);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        /// <summary>The page on show at the left, or null.</summary>
        public PmPage ActivePage { get; private set; }

        public PartDocument ActivePart
        {
            get { return active; }
        }

        #region Driving (the menus call these too)
        /// <summary>Opens an STL file (millimetres) as a part and makes it active; an open one is only activated.</summary>
        public PartDocument OpenPart(string stlPath)
        {
            string path = Path.GetFullPath(stlPath);
            PartDocument doc = docs.FirstOrDefault(d => d.PathName == path);
            if (doc == null)
            {
                doc = new PartDocument(this, path);
                docs.Add(doc);
                Raise(DocumentLoadNotify2, doc.GetTitle(), path);
                Raise(FileOpenPostNotify, path);
            }
            Activate(doc);
            return doc;
        }

        public void ClosePart(PartDocument doc)
        {
            if (doc == null || !docs.Remove(doc))
                return;
            doc.Destroy();
            if (doc == active)
                Activate(docs.LastOrDefault());
        }

        /// <summary>True when the command with this callback exists and its enable method does not return 0.</summary>
        public bool CommandEnabled(string callbackName)
        {
            CommandItem item = FindItem(callbackName);
            object result;
            return item != null && (string.IsNullOrEmpty(item.Enable) || (Invoke(item.Cookie, item.Enable, out result) && Convert.ToInt32(result) != 0));
        }

        /// <summary>Runs a command by its callback name as its menu item does; false when disabled or when it failed.</summary>
        public bool RunCommand(string callbackName)
        {
            object result;
            return CommandEnabled(callbackName) && Invoke(FindItem(callbackName).Cookie, callbackName, out result);
        }
        #endregion

        void OpenPartDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "STL files (*.stl)|*.stl;*.STL|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    OpenPart(dialog.FileName);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, "Cannot open " + dialog.FileName + ": " + e.Message, Text);
                }
            }
        }

        void Activate(PartDocument doc)
        {
            if (doc == active)
                return;
            active = doc;
            docArea.Controls.Clear();
            if (doc != null)
                docArea.Controls.Add(doc.Tabs);
            Text = doc == null ? "SolidWorks" : "SolidWorks - " + doc.GetTitle();
            Raise(ActiveDocChangeNotify);
            Raise(ActiveModelDocChangeNotify);
        }

        internal void ShowPage(PmPage page)
        {
            pageArea.Controls.Clear();
            pageArea.Controls.Add(page.Panel);
            pageArea.Visible = true;
            ActivePage = page;
        }

        internal void HidePage(PmPage page)
        {
            if (ActivePage != page)
                return;
            pageArea.Controls.Clear();
            pageArea.Visible = false;
            ActivePage = null;
        }

        #region Calls into add-ins, caught like failed COM calls
        bool Invoke(int cookie, string method, out object result)
        {
            result = null;
            object target;
            MethodInfo m = callbacks.TryGetValue(cookie, out target) ? target.GetType().GetMethod(method, Type.EmptyTypes) : null;
            if (m == null)
                return false;
            try
            {
                result = m.Invoke(target, null);
                return true;
            }
            catch (TargetInvocationException e)
            {
                Failed(method, e.InnerException);
                return false;
            }
        }

        internal static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null)
                return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    Failed(d.Method.Name, e.InnerException);
                }
            }
        }

        internal static void Failed(string what, Exception e)
        {
            Console.Error.WriteLine("SolidWorks stand-in: " + what + " failed: " + e);
        }
        #endregion

        #region Command groups
        internal CommandGroupImpl CreateGroup(int cookie, int id, string title)
        {
            RemoveGroup(id);
            return groups[id] = new CommandGroupImpl(this, cookie, title);
        }

        internal bool RemoveGroup(int id)
        {
            CommandGroupImpl group;
            if (!groups.TryGetValue(id, out group))
                return false;
            groups.Remove(id);
            if (group.Menu != null)
                menu.Items.Remove(group.Menu);
            return true;
        }

        internal void ShowGroup(CommandGroupImpl group)
        {
            if (group.Menu != null)
                menu.Items.Remove(group.Menu);
            group.Menu = new ToolStripMenuItem(group.Title);
            foreach (CommandItem item in group.Items)
            {
                string callback = item.Callback;
                group.Menu.DropDownItems.Add(new ToolStripMenuItem(item.Name, null, (s, e) => RunCommand(callback)) { Tag = callback });
            }
            group.Menu.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripItem i in ((ToolStripMenuItem)s).DropDownItems)
                    i.Enabled = CommandEnabled((string)i.Tag);
            };
            menu.Items.Add(group.Menu);
        }

        CommandItem FindItem(string callbackName)
        {
            return groups.Values.SelectMany(g => g.Items).FirstOrDefault(i => i.Callback == callbackName);
        }
        #endregion

        #region ISldWorks
        public object ActiveDoc
        {
            get { return active; }
        }

        public ModelDoc2 IActiveDoc2
        {
            get { return active; }
        }

        public object GetFirstDocument()
        {
            return docs.FirstOrDefault();
        }

        internal object NextDocument(PartDocument doc)
        {
            int i = docs.IndexOf(doc);
            return i >= 0 && i + 1 < docs.Count ? docs[i + 1] : null;
        }

        /// <summary>Name is a title, with or without extension, or the path.</summary>
        public object ActivateDoc2(string Name, bool Silent, ref int Errors)
        {
            PartDocument doc = docs.FirstOrDefault(d => string.Equals(d.GetTitle(), Name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(d.GetTitle()), Name, StringComparison.OrdinalIgnoreCase)
                || d.PathName == Name);
            Errors = doc == null ? 1 : 0;
            if (doc != null)
                Activate(doc);
            return doc;
        }

        public void SendMsgToUser(string Message)
        {
            MessageBox.Show(this, Message, "SolidWorks");
        }

        public int SendMsgToUser2(string Message, int Icon, int Buttons)
        {
            // Icon and Buttons are ignored, and the value returned is the Windows Forms
            // DialogResult of a plain OK box, whereas SolidWorks shows the requested icon and
            // buttons and returns a swMessageBoxResult_e value.
            return (int)MessageBox.Show(this, Message, "SolidWorks");
        }

        public bool SetAddinCallbackInfo(int ModuleHandle, object AddinCallbacks, int Cookie)
        {
            // ModuleHandle is ignored and the call always succeeds; the object is kept by cookie
            // only so that Invoke can find command callbacks on it by reflection.
            callbacks[Cookie] = AddinCallbacks;
            return true;
        }

        public CommandManager GetCommandManager(int Cookie)
        {
            return new CommandManagerImpl(this, Cookie);
        }

        public object CreatePropertyManagerPage(string Title, int Options, object Handler, ref int Errors)
        {
            IPropertyManagerPage2Handler9 handler = Handler as IPropertyManagerPage2Handler9;
            Errors = (int)(handler == null ? swPropertyManagerPageStatus_e.swPropertyManagerPage_UnknownError : swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay);
            return handler == null ? null : new PmPage(this, Title, Options, handler);
        }

        /// <summary>
        /// Frame, SetUserPreferenceToggle, SetUserPreferenceIntegerValue, CreateTaskpaneView2 and
        /// TaskPaneIsPinned throw NotImplementedException in this stub, whereas SolidWorks
        /// implements them; FrameLeft to FrameHeight only move and size this form.
        /// </summary>
        public object Frame() { throw new NotImplementedException(); }
        public void SetUserPreferenceToggle(int UserPreferenceValue, bool OnFlag) { throw new NotImplementedException(); }
        public bool SetUserPreferenceIntegerValue(int UserPreferenceValue, int Value) { throw new NotImplementedException(); }
        public TaskpaneView CreateTaskpaneView2(string Bitmap, string ToolTip) { throw new NotImplementedException(); }
        public bool TaskPaneIsPinned { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public int FrameLeft { get { return Left; } set { Left = value; } }
        public int FrameTop { get { return Top; } set { Top = value; } }
        public int FrameWidth { get { return Width; } set { Width = value; } }
        public int FrameHeight { get { return Height; } set { Height = value; } }

        public event DSldWorksEvents_ActiveDocChangeNotifyEventHandler ActiveDocChangeNotify;
        public event DSldWorksEvents_ActiveModelDocChangeNotifyEventHandler ActiveModelDocChangeNotify;
        public event DSldWorksEvents_DocumentLoadNotify2EventHandler DocumentLoadNotify2;
        public event DSldWorksEvents_FileOpenPostNotifyEventHandler FileOpenPostNotify;
        /// <summary>
        /// Handlers added to FileNewNotify2 are dropped and never called, unlike SolidWorks, which
        /// raises this event when a new document is created.
        /// </summary>
        public event DSldWorksEvents_FileNewNotify2EventHandler FileNewNotify2 { add { } remove { } }
        #endregion
    }

    public class CommandItem
    {
        public int Cookie;
        public string Name, Callback, Enable;
    }

    public class CommandGroupImpl : CommandGroup
    {
        readonly SldWorksHost host;
        readonly int cookie;
        public readonly string Title;
        public readonly List<CommandItem> Items = new List<CommandItem>();
        public ToolStripMenuItem Menu;

        public CommandGroupImpl(SldWorksHost host, int cookie, string title)
        {
            this.host = host;
            this.cookie = cookie;
            Title = title;
        }

        public bool HasToolbar { get; set; } = true;
        public bool HasMenu { get; set; } = true;

        public int AddCommandItem2(string Name, int Position, string HintString, string ToolTip, int ImageListIndex, string CallbackFunction, string EnableMethod, int UserID, int MenuTBOption)
        {
            // Only the name, callback and enable method are kept, while position, hint, tooltip,
            // image, user ID and menu/toolbar option are ignored; SolidWorks uses them to build
            // its menu and toolbar entries.
            Items.Add(new CommandItem { Cookie = cookie, Name = Name, Callback = CallbackFunction, Enable = EnableMethod });
            return Items.Count - 1;
        }

        public bool Activate()
        {
            host.ShowGroup(this);
            return true;
        }
    }

    public class CommandManagerImpl : CommandManager
    {
        readonly SldWorksHost host;
        readonly int cookie;

        public CommandManagerImpl(SldWorksHost host, int cookie)
        {
            this.host = host;
            this.cookie = cookie;
        }

        public CommandGroup CreateCommandGroup2(int UserID, string Title, string ToolTip, string Hint, int Position, bool IgnorePreviousVersion, ref int Errors)
        {
            Errors = 0;
            return host.CreateGroup(cookie, UserID, Title);
        }

        public bool RemoveCommandGroup(int UserID)
        {
            return host.RemoveGroup(UserID);
        }

        /// <summary>
        /// GetCommandTab always gives null, RemoveCommandTab gives false, GetGroupDataFromRegistry
        /// gives false with null IDs, and AddCommandTab throws, while SolidWorks manages real
        /// CommandManager tabs and reads saved group data.
        /// </summary>
        public CommandTab GetCommandTab(int DocumentType, string TabName) { return null; }
        public CommandTab AddCommandTab(int DocumentType, string TabName) { throw new NotImplementedException(); }
        public bool RemoveCommandTab(CommandTab TabToRemove) { return false; }
        public bool GetGroupDataFromRegistry(int UserGroupId, out object UserIDs) { UserIDs = null; return false; }
    }
}
