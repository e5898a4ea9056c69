/*
 * Covers slicing from the print page. Preview writes the G-code with its image and name header and
 * opens a viewer; the recent-profile file follows the active mode; and a cancelled slice leaves
 * nothing to view or export.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GCodeViewer64Lib;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class SliceTests
    {
        /// <summary>
        /// An option of 0 keeps the current mode; the returned viewer is already closed but still
        /// reports its layers.
        /// </summary>
        static GCodeViewer64 Preview(Session s, int optionId)
        {
            if (optionId != 0)
                s.Page.CheckOption(optionId);
            s.Page.PressButton(PrintPMP.previewButtonID);
            // Takes the newest G-code viewer form, the one this preview opened.
            GCodeViewer64 viewer = Application.OpenForms.OfType<GCodeViewer64>().LastOrDefault();
            Assert.NotNull(viewer);
            viewer.Close();
            return viewer;
        }

        [Fact]
        public void PreviewSlicesRecastsAndShowsTheGcode()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("preview"))
                using (Dialogs d = new Dialogs())
                {
                    string gcode = Path.Combine(Path.GetTempPath(), "preview.gcode");
                    int fastLayers = Preview(s, PrintPMP.FastModeID).LayerCount;
                    string[] lines = File.ReadAllLines(gcode);
                    // Only blank lines and image lines may come before the single name line, and
                    // homing follows it.
                    Assert.StartsWith(";IMAGE[1/", lines[1]);
                    int name = Array.FindIndex(lines, l => l.StartsWith(";FILENAME[1/1]"));
                    Assert.True(lines.Take(name).Where(l => l != "").All(l => l.StartsWith(";IMAGE[")));
                    Assert.Contains("G28 ;home all axes", lines.Skip(name + 1));

                    int fineLayers = Preview(s, PrintPMP.FineModeID).LayerCount;
                    // 20 mm at 0.1 mm against 0.3 mm layers, the raft's layers alike in both.
                    Assert.InRange(fineLayers - fastLayers, 130, 136);
                    Assert.Empty(d.Messages);
                }
            });
        }

        [Fact]
        public void RecentProfileFollowsTheMode()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("recent"))
                using (Dialogs d = new Dialogs())
                {
                    // The recent profile is one file per machine model under the add-in's profile
                    // folder.
                    string recent = s.Addin.currentPath + "\\profile\\" + s.Addin.mModel + "\\recent_profile_setting_value.ini";
                    SliceProfile saved = new SliceProfile();
                    s.Page.SelectComboItem(PrintPMP.materialValueID, 1);
                    s.Page.SelectComboItem(PrintPMP.supportValueID, 2);
                    Preview(s, PrintPMP.FineModeID);
                    saved.LoadSliceProfile(recent);
                    // An easy-mode preview saves ABS, the Fine 0.1 mm layer and support 2.
                    Assert.Equal(new object[] { "ABS", 0.1, 2.0 }, new object[] { saved.filament_material, saved.layer_height.value, saved.support.value });

                    s.Page.ClickTab(PrintPMP.advancedModeTabID);
                    s.Page.SetNumber(PrintPMP.a_layerHeightValueID, 0.00025);
                    Preview(s, 0);
                    saved.LoadSliceProfile(recent);
                    // An advanced preview saves the advanced profile instead: PLA, 0.25 mm and no
                    // support.
                    Assert.Equal(new object[] { "PLA", 0.25, 0.0 }, new object[] { saved.filament_material, saved.layer_height.value, saved.support.value });
                }
            });
        }

        [Fact]
        public void CancelledSliceLeavesNoFileAndExportNeedsOne()
        {
            Ui.Run(() =>
            {
                // The 60 mm cube makes a longer slice, and the progress dialog's only button is
                // clicked at once to cancel it.
                using (Session s = new Session().StartPrint3D("cancelled", 60))
                using (Dialogs d = new Dialogs().On<SliceProgress>(p => p.Controls.OfType<Button>().Single().PerformClick()))
                {
                    string gcode = Path.Combine(Path.GetTempPath(), "cancelled.gcode");
                    File.Delete(gcode);
                    s.Page.PressButton(PrintPMP.previewButtonID);
                    // A cancelled slice leaves no G-code and no viewer, and the page stays open.
                    Assert.False(File.Exists(gcode));
                    Assert.Empty(Application.OpenForms.OfType<GCodeViewer64>());
                    Assert.NotNull(s.Page);

                    // Exporting with no sliced file reports an error.
                    s.Handler.exportGcode();
                    Assert.Equal(new[] { "Error: Cannot save the G-code file.\nPlease check the existence of slicing file." }, d.Messages);
                }
            });
        }
    }
}
