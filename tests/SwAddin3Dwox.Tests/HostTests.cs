/*
 * Drives the add-in through the host: it checks that loading adds the "Print 3D" menu and
 * unloading removes it, that the command is refused with no part open, and that cancelling the
 * print page restores the part.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class HostTests
    {
        /// <summary>
        /// Reads the texts of the top-level items of the host's main menu.
        /// </summary>
        static string[] Menus(Session s)
        {
            return s.Host.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void LoadRegistersPrint3DAndUnloadRemovesIt()
        {
            Ui.Run(() =>
            {
                Session s = new Session();
                string stl = Session.WriteCube("loaded", 10);
                s.Host.OpenPart(stl);
                Assert.Contains("Print 3D", Menus(s));
                Assert.True(s.Host.CommandEnabled("Print3D"));
                // Opening one part gives exactly one tracked PartEventHandler.
                Assert.Single(s.Addin.OpenDocs.Values.OfType<PartEventHandler>());

                // Disconnecting removes the menu entry and forgets every tracked document.
                s.Addin.DisconnectFromSW();
                Assert.DoesNotContain("Print 3D", Menus(s));
                Assert.Empty(s.Addin.OpenDocs);
                // No Session.Dispose runs here, so the host is disposed by hand.
                s.Host.Dispose();
            });
        }

        [Fact]
        public void Print3DNeedsAPart()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session())
                using (Dialogs d = new Dialogs())
                {
                    // RunCommand still reports true; the refusal shows up as a message and no open
                    // page.
                    Assert.True(s.Host.RunCommand("Print3D"));
                    Assert.Null(s.Page);
                    Assert.Equal(new[] { "SolidWorks: Please open a part to print." }, d.Messages);
                }
            });
        }

        [Fact]
        public void Print3DShowsThePageAndCancelRestoresThePart()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("shown"))
                {
                    // Starting the command exports the part as an STL named after it into the temp
                    // folder.
                    Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "shown.STL")));
                    Assert.Equal(new[] { "Model", "3D Viewer" }, s.Part.TabNames);
                    Assert.Equal(new[] { "Easy Mode", "Advanced Mode" }, s.Page.TabNames);
                    Assert.Equal(PrintPMP.printingGroupID, ((SolidWorks.Host.PmGroup)s.Addin.Pmp.printingGroup).Id);
                    Assert.Equal(new[] { "Desk Printer", "Lab Printer 2F" }, ((SolidWorks.Host.PmCombobox)s.Page.GetControl(PrintPMP.printerValueID)).Items);
                    Assert.Equal(new[] { "PLA", "ABS" }, ((SolidWorks.Host.PmCombobox)s.Page.GetControl(PrintPMP.a_materialValueID)).Items);
                    Assert.True(s.Viewer.CheckExistsObject());
                    // While the page is open, the part reports a nonzero blocking state.
                    Assert.NotEqual(0, s.Part.GetBlockingState());

                    // Cancel must drop the viewer tab, reselect "Model", clear the blocking state
                    // and close the page.
                    Assert.True(s.Page.PressCancel());
                    Assert.Equal(new[] { "Model" }, s.Part.TabNames);
                    Assert.Equal("Model", s.Part.Tabs.SelectedTab.Text);
                    Assert.Equal(0, s.Part.GetBlockingState());
                    Assert.Null(s.Page);

                    // After a cancel the command runs again and adds the viewer tab anew.
                    Assert.True(s.Host.RunCommand("Print3D"));
                    Assert.Equal(new[] { "Model", "3D Viewer" }, s.Part.TabNames);
                }
            });
        }
    }
}
