/*
 * Round-trips a slicing profile and a machine profile through their .ini files and checks that the
 * changed values come back.
 */
using System.IO;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void SliceProfileSurvivesSaveAndLoad()
        {
            string path = Path.Combine(Path.GetTempPath(), "roundtrip_slice.ini");
            SliceProfile saved = new SliceProfile();
            saved.SetProfileDataDefault();
            saved.filament_material = "ABS";
            saved.layer_height.value = 0.15;
            saved.print_speed.value = 65;
            saved.print_temperature.value = 235;
            saved.print_temperature2.value = 190;
            saved.support.value = 2;
            saved.support_angle.value = 50;
            saved.wipe_tower_volume.value = 15;
            saved.raft_airgap.value = 0.3;
            saved.SaveSliceProfileToFile(path);

            SliceProfile loaded = new SliceProfile();
            Assert.True(loaded.LoadSliceProfile(path));
            Assert.Equal("ABS", loaded.filament_material);
            Assert.Equal(0.15, loaded.layer_height.value);
            // A value's min and max are saved and loaded along with it.
            Assert.Equal(saved.layer_height.min, loaded.layer_height.min);
            Assert.Equal(saved.layer_height.max, loaded.layer_height.max);
            Assert.Equal(65, loaded.print_speed.value);
            Assert.Equal(235, loaded.print_temperature.value);
            Assert.Equal(190, loaded.print_temperature2.value);
            Assert.Equal(2, loaded.support.value);
            Assert.Equal(50, loaded.support_angle.value);
            Assert.Equal(15, loaded.wipe_tower_volume.value);
            Assert.Equal(0.3, loaded.raft_airgap.value);
            // Settings not changed here must come back equal to the saved defaults.
            Assert.Equal(saved.raft_airgap_all.value, loaded.raft_airgap_all.value);
        }

        [Fact]
        public void MachineProfileSurvivesSaveAndLoad()
        {
            string path = Path.Combine(Path.GetTempPath(), "roundtrip_machine.ini");
            MachineProfile saved = new MachineProfile();
            saved.SetProfileDataDefault();
            saved.machine_model = "DP300";
            saved.group_model = "DP300 Pro";
            saved.machine_width.value = 150;
            saved.machine_width_offset.value = 7;
            saved.cooling_control_enabled.value = 0;
            saved.company_code.value = 2;
            // The underscore-separated text loads back as the three-item list.
            saved.available_materials = "PLA_ABS_PETG";
            saved.SaveMachineProfileToFile(path);

            MachineProfile loaded = new MachineProfile();
            Assert.True(loaded.LoadMachineProfile(path));
            Assert.Equal("DP300", loaded.machine_model);
            Assert.Equal("DP300 Pro", loaded.group_model);
            Assert.Equal(150, loaded.machine_width.value);
            Assert.Equal(7, loaded.machine_width_offset.value);
            Assert.Equal(0, loaded.cooling_control_enabled.value);
            Assert.Equal(2, loaded.company_code.value);
            // This value is not set by the test, yet it comes back as -0.15.
            Assert.Equal(-0.15, loaded.startcode_Z_offsetFuction_value.value);
            Assert.Equal(new[] { "PLA", "ABS", "PETG" }, loaded.available_material_list);
        }
    }
}
