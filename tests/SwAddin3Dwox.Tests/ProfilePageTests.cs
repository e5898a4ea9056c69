/*
 * Checks how page choices reach the slicing profiles. Easy-mode material and quality choices load
 * preset .ini files per model, with earlier values kept when a preset is missing. Advanced edits
 * stay in a separate profile with unit conversion, clamping and reset. Material index lookups
 * follow the machine's material list.
 */
using System;
using System.IO;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class ProfilePageTests
    {
        [Fact]
        public void EasyChoicesLoadTheirPresets()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("easy"))
                using (Dialogs d = new Dialogs())
                {
                    SliceProfile profile = s.Addin.sliceProfile;
                    s.Page.SelectComboItem(PrintPMP.materialValueID, 1);
                    // Choosing ABS loads its preset, including a 240 degree temperature.
                    Assert.Equal(new object[] { "ABS", 240.0 }, new object[] { profile.filament_material, profile.print_temperature.value });
                    s.Page.CheckOption(PrintPMP.FastModeID);
                    // Fast mode sets a 0.3 mm layer and a speed of 70 while keeping ABS's
                    // temperature.
                    Assert.Equal(new object[] { 0.3, 70.0, 240.0 }, new object[] { profile.layer_height.value, profile.print_speed.value, profile.print_temperature.value });
                    s.Page.CheckOption(PrintPMP.FineModeID);
                    Assert.Equal(0.1, profile.layer_height.value);
                    // The support choice has to hold after a later, unrelated control change.
                    s.Page.SelectComboItem(PrintPMP.supportValueID, 1);
                    s.Page.SetNumber(PrintPMP.rotationXValueID, 0);
                    Assert.Equal(1, profile.support.value);
                    Assert.Empty(d.Messages);

                    // Presets are looked up per model, mode and material; moving this one away
                    // makes Normal mode find nothing.
                    string preset = s.Addin.currentPath + "/profile/DP200/profile_setting_easy_standard_ABS.ini";
                    File.Move(preset, preset + ".away");
                    try
                    {
                        s.Page.CheckOption(PrintPMP.NormalModeID);
                    }
                    finally
                    {
                        // The preset is put back even if the step fails, so later tests still find
                        // it.
                        File.Move(preset + ".away", preset);
                    }
                    Assert.Equal("Warning: Cannot find profile file", d.Messages[d.Messages.Count - 1]);
                    // The missing preset only warns, and Fine mode's 0.1 mm layer is kept.
                    Assert.Equal(0.1, profile.layer_height.value);
                }
            });
        }

        [Fact]
        public void AdvancedEditsStayInTheAdvancedProfile()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("advanced"))
                {
                    SliceProfile profile = s.Addin.a_sliceProfile;
                    PrintPMP page = s.Addin.Pmp;
                    s.Page.ClickTab(PrintPMP.advancedModeTabID);
                    // The page shows the 0.2 mm layer in metres (0.0002) and the support angle in
                    // radians.
                    Assert.Equal(0.0002, page.a_layerHeightValue.Value, 9);
                    Assert.Equal(profile.support_angle.value * Math.PI / 180, page.a_supportAngleValue.Value, 9);

                    s.Page.SetNumber(PrintPMP.a_layerHeightValueID, 0.00015);
                    s.Page.SetNumber(PrintPMP.a_supportAngleValueID, Math.PI / 4);
                    // A temperature of 500 is above the allowed range and ends up at the maximum.
                    s.Page.SetNumber(PrintPMP.a_printTemperatureValueID, 500);
                    s.Page.SelectComboItem(PrintPMP.a_InfillPatternValueID, 3);
                    s.Page.SelectComboItem(PrintPMP.a_platformAdhesionValueID, 1);
                    // 0.00015 m is stored as 0.15 mm and π/4 as 45 degrees.
                    Assert.Equal(new object[] { 0.15, 45.0, profile.print_temperature.max, 3.0, 1.0 },
                        new object[] { Math.Round(profile.layer_height.value, 6), Math.Round(profile.support_angle.value, 6), profile.print_temperature.value, profile.fill_pattern.value, profile.platform_adhesion.value });

                    s.Page.ClickTab(PrintPMP.easyModeTabID);
                    // The easy profile is untouched, and returning to the advanced tab keeps the
                    // edit.
                    Assert.Equal(0.2, s.Addin.sliceProfile.layer_height.value);
                    s.Page.ClickTab(PrintPMP.advancedModeTabID);
                    Assert.Equal(0.00015, page.a_layerHeightValue.Value, 9);

                    s.Page.PressButton(PrintPMP.a_resetButtonID);
                    // Reset restores a 0.2 mm layer, pattern 0 and adhesion 2 in both the profile
                    // and the page.
                    Assert.Equal(new object[] { 0.2, 0.0, 2.0 }, new object[] { profile.layer_height.value, profile.fill_pattern.value, profile.platform_adhesion.value });
                    Assert.Equal(0.0002, page.a_layerHeightValue.Value, 9);
                }
            });
        }

        [Fact]
        public void MaterialIndexIsThePositionInTheMachineList()
        {
            SwAddin addin = new SwAddin();
            addin.machineProfile = new MachineProfile();
            addin.machineProfile.SetProfileDataDefault();
            // With the default list, PLA is 0 and ABS is 1; an unknown name gives -1 and an index
            // past the end gives "".
            Assert.Equal(new[] { 0, 1, -1 }, new[] { addin.getMaterialIndexFromString("PLA"), addin.getMaterialIndexFromString("ABS"), addin.getMaterialIndexFromString("PETG") });
            Assert.Equal(new[] { "PLA", "ABS", "" }, new[] { addin.getMaterialStringFromIndex(0), addin.getMaterialStringFromIndex(1), addin.getMaterialStringFromIndex(2) });
        }
    }
}
