/*
 * Holds a slice profile as one ProfileData per setting, each with a value, a min and a max, plus a
 * material name kept as a string, and moves it between memory and a plain-text file.
 * SetProfileDataDefault fills the fields with built-in numbers. LoadSliceProfile reads a file line
 * by line, matches the first token of each line by prefix against a long if/else chain, and stores
 * the numbers through SetProfileData. SaveSliceProfileToFile writes the settings back with labels
 * that this chain recognises. Numbers are written and parsed with the invariant culture, so a
 * saved file reads back the same on any regional setting. A load changes only the fields whose
 * keys it finds, so calling SetProfileDataDefault first keeps the defaults for any key the file
 * lacks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SwAddin3Dwox
{
    /// <summary>
    /// Each setting is a public ProfileData that callers and SetProfileData change directly.
    /// filament_material is the only string setting. Five fields are saved and loaded under labels
    /// that differ from their names: print_speed as printer_speed, bottom_thickness as
    /// layer0_thickness, fan_speed as fan_speed_min, fill_overlap as infill_overlap and
    /// fill_pattern as infill_pattern. A maintainer who renames a label in the save method has to
    /// change the matching literal in the load chain too, or that setting stops loading.
    /// </summary>
    public class SliceProfile
    {

        /// <summary>
        /// Equals the count of ProfileData fields declared below, which is 87; the string
        /// filament_material is not included in that count. Nothing in this class reads the
        /// constant.
        /// </summary>
        public const int profileNumber = 87;
        
        /// <summary>
        /// For range settings like this one, all three parts are filled by the defaults and written
        /// to the file. For switches and numbered choices, only value is assigned by
        /// SetProfileDataDefault and only value is saved.
        /// </summary>
        public ProfileData layer_height = new ProfileData();
        public ProfileData wall_thickness = new ProfileData();
        /// <summary>
        /// A switch: only value is meaningful. The save label reads 0=Disable,1=Enable.
        /// </summary>
        public ProfileData retraction_enable = new ProfileData();
        public ProfileData solid_layer_thickness = new ProfileData();
        public ProfileData fill_density = new ProfileData();
        public ProfileData nozzle_size = new ProfileData();
        public ProfileData print_speed = new ProfileData();
        public ProfileData print_temperature = new ProfileData();
        /// <summary>
        /// print_temperature2 to print_temperature5 are single-value settings that default to 0 and
        /// are saved without a range. The load chain tells them apart from print_temperature by the
        /// digit.
        /// </summary>
        public ProfileData print_temperature2 = new ProfileData();
        public ProfileData print_temperature3 = new ProfileData();
        public ProfileData print_temperature4 = new ProfileData();
        public ProfileData print_temperature5 = new ProfileData();
        public ProfileData print_bed_temperature = new ProfileData();
        public ProfileData support = new ProfileData();
        public ProfileData platform_adhesion = new ProfileData();
        public ProfileData support_dual_extrusion = new ProfileData();
        public ProfileData wipe_tower = new ProfileData();
        public ProfileData wipe_tower_volume = new ProfileData();
        public ProfileData ooze_shield = new ProfileData();
        public ProfileData filament_diameter = new ProfileData();
        /// <summary>
        /// filament_diameter2 to filament_diameter5 mirror the numbered temperatures: single values
        /// that default to 0, with a digit in the key that keeps them out of the filament_diameter(
        /// branch.
        /// </summary>
        public ProfileData filament_diameter2 = new ProfileData();
        public ProfileData filament_diameter3 = new ProfileData();
        public ProfileData filament_diameter4 = new ProfileData();
        public ProfileData filament_diameter5 = new ProfileData();
        /// <summary>
        /// Copied as raw text by the load and written unchanged by the save. It must be one word
        /// without spaces, because loading splits each line on spaces and only a two-token line
        /// takes the material branch.
        /// </summary>
        public string filament_material;
        public ProfileData filament_flow = new ProfileData();
        public ProfileData retraction_speed = new ProfileData();
        public ProfileData retraction_amount = new ProfileData();
        public ProfileData retraction_dual_amount = new ProfileData();
        public ProfileData retraction_min_travle = new ProfileData();
        public ProfileData retraction_combing = new ProfileData();
        public ProfileData retraction_minimal_extrusion = new ProfileData();
        public ProfileData retraction_hop = new ProfileData();
        /// <summary>
        /// Saved and loaded under the label layer0_thickness, not under its own name.
        /// </summary>
        public ProfileData bottom_thickness = new ProfileData();
        public ProfileData layer0_width_factor = new ProfileData();
        public ProfileData object_sink = new ProfileData();
        public ProfileData overlap_dual = new ProfileData();
        public ProfileData travel_speed = new ProfileData();
        public ProfileData bottom_layer_speed = new ProfileData();
        public ProfileData infill_speed = new ProfileData();
        public ProfileData solidarea_speed = new ProfileData();
        public ProfileData inset0_speed = new ProfileData();
        public ProfileData insetx_speed = new ProfileData();
        public ProfileData cool_min_layer_time = new ProfileData();
        public ProfileData fan_enabled = new ProfileData();
        public ProfileData skirt_line_count = new ProfileData();
        public ProfileData skirt_gap = new ProfileData();
        public ProfileData skirt_minimal_length = new ProfileData();
        public ProfileData fan_full_height = new ProfileData();
        /// <summary>
        /// Read from and written to the file as fan_speed_min. fan_speed_max is a separate field
        /// with its own line.
        /// </summary>
        public ProfileData fan_speed = new ProfileData();
        public ProfileData fan_speed_max = new ProfileData();
        public ProfileData cool_min_feedrate = new ProfileData();
        public ProfileData cool_head_lift = new ProfileData();
        public ProfileData solid_top = new ProfileData();
        public ProfileData solid_bottom = new ProfileData();
        /// <summary>
        /// Appears in the file as infill_overlap(%), with a range.
        /// </summary>
        public ProfileData fill_overlap = new ProfileData();
        /// <summary>
        /// Appears in the file as infill_pattern. The save label lists the codes 0=Automatic
        /// through 5=Crystal(II).
        /// </summary>
        public ProfileData fill_pattern = new ProfileData();
        public ProfileData support_type = new ProfileData();
        public ProfileData support_angle = new ProfileData();
        public ProfileData support_fill_rate = new ProfileData();
        public ProfileData support_xy_distance = new ProfileData();
        public ProfileData support_z_distance = new ProfileData();
        public ProfileData spiralize = new ProfileData();
        public ProfileData simple_mode = new ProfileData();
        public ProfileData brim_line_count = new ProfileData();
        public ProfileData raft_margin = new ProfileData();
        public ProfileData raft_line_spacing = new ProfileData();
        public ProfileData raft_base_thickness = new ProfileData();
        public ProfileData raft_base_linewidth = new ProfileData();
        public ProfileData raft_interface_thickness = new ProfileData();
        public ProfileData raft_interface_linewidth = new ProfileData();
        public ProfileData raft_airgap_all = new ProfileData();
        public ProfileData raft_airgap = new ProfileData();
        public ProfileData raft_surface_layers = new ProfileData();
        public ProfileData raft_surface_thickness = new ProfileData();
        public ProfileData raft_surface_linewidth = new ProfileData();
        public ProfileData raft_inset = new ProfileData();
        public ProfileData raft_inset_offset = new ProfileData();
        public ProfileData raft_temperature_control = new ProfileData();
        /// <summary>
        /// SetProfileDataDefault gives this field no value. The save writes it as
        /// raft_incline(0=Disabled,1=Enabled), and the load maps that key back here.
        /// </summary>
        public ProfileData raft_incline = new ProfileData();
        public ProfileData fix_horrible_union_all_type_a = new ProfileData();
        public ProfileData fix_horrible_union_all_type_b = new ProfileData();
        public ProfileData fix_horrible_use_open_bits = new ProfileData();
        public ProfileData fix_horrible_extensive_stitching = new ProfileData();
        /// <summary>
        /// The save label gives the unit of object_center_x and object_center_y as micrometer, not
        /// the millimetres used by most other labels. Both default to 0.
        /// </summary>
        public ProfileData object_center_x = new ProfileData();
        public ProfileData object_center_y = new ProfileData();
        public ProfileData gcode_flavor = new ProfileData();
        /// <summary>
        /// The save label limits the range to 1~5, but the number is stored as one unchecked value.
        /// It defaults to 1.
        /// </summary>
        public ProfileData extruder_amount = new ProfileData();


        /// <summary>
        /// Assigns nothing beyond the field initializers. A new profile carries none of the
        /// built-in numbers until SetProfileDataDefault or LoadSliceProfile runs.
        /// </summary>
        public SliceProfile()
        {           
        }

        /// <summary>
        /// Overwrites the settings with built-in numbers and sets filament_material to PLA;
        /// raft_incline is the one ProfileData it does not touch. Range settings get value, min and
        /// max, and each default value lies inside its own range, for example layer_height 0.2
        /// within 0.05..0.4. Switches and numbered choices get only value, so their min and max
        /// keep whatever they held before. Calling this before LoadSliceProfile keeps these numbers
        /// for any key a file does not contain.
        /// </summary>
        public void SetProfileDataDefault()
        {
            // With the save's invariant "G" format, these three numbers become the line
            // "layer_height(mm): 0.2 0.05 0.4".
            this.layer_height.value = 0.2;
            this.layer_height.min = 0.05;
            this.layer_height.max = 0.4;
            this.wall_thickness.value = 0.8;
            this.wall_thickness.min = 0.4;
            this.wall_thickness.max = 200.0;
            // Only value is set for a switch. The save writes just this one number for it.
            this.retraction_enable.value = 1.0;
            this.solid_layer_thickness.value = 0.8;
            this.solid_layer_thickness.min = 0.0;
            this.solid_layer_thickness.max = 200.0;
            // Percent settings such as fill_density use 0..100. The default 15 is written back as
            // "15", because "G" drops a trailing ".0".
            this.fill_density.value = 15.0;
            this.fill_density.min = 0.0;
            this.fill_density.max = 100.0;
            this.nozzle_size.value = 0.4;
            this.nozzle_size.min = 0.1;
            this.nozzle_size.max = 10.0;
            // print_speed is the field, but the file label is printer_speed(mm/s).
            this.print_speed.value = 40.0;
            this.print_speed.min = 10.0;
            this.print_speed.max = 200.0;
            // The first temperature is the only one with a range (180..220). The numbered ones
            // below have only a value.
            this.print_temperature.value = 200.0;
            this.print_temperature.min = 180.0;
            this.print_temperature.max = 220.0;
            // The numbered extra temperatures default to 0. Only value is assigned, and only value
            // is saved.
            this.print_temperature2.value = 0.0;
            this.print_temperature3.value = 0.0;
            this.print_temperature4.value = 0.0;
            this.print_temperature5.value = 0.0;
            this.print_bed_temperature.value = 60.0;
            this.print_bed_temperature.min = 0.0;
            this.print_bed_temperature.max = 110.0;
            // The save label reads 0=None,1=Touching_buildplate,2=Everywhere, so 0 selects None.
            this.support.value = 0.0;
            // By the save label 0=None,1=Brim,2=Raft, the default 2 selects Raft.
            this.platform_adhesion.value = 2.0;
            // By the save label, 1 means First_extruder.
            this.support_dual_extrusion.value = 1.0;
            this.wipe_tower.value = 0.0;
            this.wipe_tower_volume.value = 15.0;
            this.ooze_shield.value = 0.0;
            // Only the first filament diameter has a range (1..5). The default 1.75 lies inside
            // it.
            this.filament_diameter.value = 1.75;
            this.filament_diameter.min = 1.0;
            this.filament_diameter.max = 5.0;
            this.filament_diameter2.value = 0.0;
            this.filament_diameter3.value = 0.0;
            this.filament_diameter4.value = 0.0;
            this.filament_diameter5.value = 0.0;
            this.filament_flow.value = 100.0;
            this.filament_flow.min = 5.0;
            this.filament_flow.max = 300.0;
            this.retraction_speed.value = 30.0;
            this.retraction_speed.min = 10.0;
            this.retraction_speed.max = 200.0;
            this.retraction_amount.value = 6.0;
            this.retraction_amount.min = 0.0;
            this.retraction_amount.max = 30.0;
            // A single value with no range assigned here or written by the save.
            this.retraction_dual_amount.value = 16.5;
            this.retraction_min_travle.value = 1.5;
            this.retraction_min_travle.min = 0.0;
            this.retraction_min_travle.max = 999.0;
            // By the save label 0=Off,1=All,2=No_Skin, the default 1 means All.
            this.retraction_combing.value = 1.0;
            this.retraction_minimal_extrusion.value = 0.02;
            this.retraction_minimal_extrusion.min = 0.0;
            this.retraction_minimal_extrusion.max = 999.0;
            this.retraction_hop.value = 0.0;
            this.retraction_hop.min = 0.0;
            this.retraction_hop.max = 999.0;
            // This field is saved and loaded as layer0_thickness. Its default 0 sits at the lower
            // end of 0..999.
            this.bottom_thickness.value = 0.0;
            this.bottom_thickness.min = 0.0;
            this.bottom_thickness.max = 999.0;
            this.layer0_width_factor.value = 100.0;
            this.layer0_width_factor.min = 50.0;
            this.layer0_width_factor.max = 300.0;
            this.object_sink.value = 0.0;
            this.overlap_dual.value = 0.15;
            this.travel_speed.value = 100.0;
            this.travel_speed.min = 10.0;
            this.travel_speed.max = 200.0;
            // The default 10 equals the minimum of its 10..100 range.
            this.bottom_layer_speed.value = 10.0;
            this.bottom_layer_speed.min = 10.0;
            this.bottom_layer_speed.max = 100.0;
            // The four per-area speeds default to 0, the lower end of their 0..200 range.
            this.infill_speed.value = 0.0;
            this.infill_speed.min = 0.0;
            this.infill_speed.max = 200.0;
            this.solidarea_speed.value = 0.0;
            this.solidarea_speed.min = 0.0;
            this.solidarea_speed.max = 200.0;
            this.inset0_speed.value = 0.0;
            this.inset0_speed.min = 0.0;
            this.inset0_speed.max = 200.0;
            this.insetx_speed.value = 0.0;
            this.insetx_speed.min = 0.0;
            this.insetx_speed.max = 200.0;
            // Many ranges here share the upper bound 999, which the save writes as the plain
            // number "999".
            this.cool_min_layer_time.value = 5.0;
            this.cool_min_layer_time.min = 0.0;
            this.cool_min_layer_time.max = 999.0;
            this.fan_enabled.value = 1.0;
            this.skirt_line_count.value = 2.0;
            this.skirt_line_count.min = 0.0;
            this.skirt_line_count.max = 999.0;
            this.skirt_gap.value = 3.0;
            this.skirt_gap.min = 0.0;
            this.skirt_gap.max = 999.0;
            this.skirt_minimal_length.value = 150.0;
            this.skirt_minimal_length.min = 0.0;
            this.skirt_minimal_length.max = 999.0;
            this.fan_full_height.value = 0.6;
            this.fan_full_height.min = 0.0;
            this.fan_full_height.max = 999.0;
            // fan_speed is the field written and read as fan_speed_min. Its default and range
            // match fan_speed_max.
            this.fan_speed.value = 50.0;
            this.fan_speed.min = 0.0;
            this.fan_speed.max = 100.0;
            this.fan_speed_max.value = 50.0;
            this.fan_speed_max.min = 0.0;
            this.fan_speed_max.max = 100.0;
            // The minimum here is 0.1 rather than 0, and the save writes it as "0.1".
            this.cool_min_feedrate.value = 10.0;
            this.cool_min_feedrate.min = 0.1;
            this.cool_min_feedrate.max = 999.0;
            this.cool_head_lift.value = 0.0;
            this.solid_top.value = 1.0;
            this.solid_bottom.value = 1.0;
            this.fill_overlap.value = 15.0;
            this.fill_overlap.min = 0.0;
            this.fill_overlap.max = 100.0;
            // 0 selects Automatic in the infill_pattern label.
            this.fill_pattern.value = 0.0;
            // 2 selects Zigzag in the support_type label 0=Grid,1=Line,2=Zigzag.
            this.support_type.value = 2.0;
            // 60 lies inside 0..90. When saved, the value is rounded to two decimals.
            this.support_angle.value = 60.0;
            this.support_angle.min = 0.0;
            this.support_angle.max = 90.0;
            this.support_fill_rate.value = 20.0;
            this.support_fill_rate.min = 0.0;
            this.support_fill_rate.max = 100.0;
            this.support_xy_distance.value = 0.8;
            this.support_xy_distance.min = 0.0;
            this.support_xy_distance.max = 999.0;
            this.support_z_distance.value = 0.2;
            this.support_z_distance.min = 0.0;
            this.support_z_distance.max = 999.0;
            this.spiralize.value = 0.0;
            this.simple_mode.value = 0.0;
            // brim_line_count and skirt_line_count are counts stored as doubles, written by "G"
            // without a decimal part.
            this.brim_line_count.value = 10.0;
            this.brim_line_count.min = 0.0;
            this.brim_line_count.max = 999.0;
            this.raft_margin.value = 2.0;
            this.raft_margin.min = 0.0;
            this.raft_margin.max = 999.0;
            this.raft_line_spacing.value = 3.0;
            this.raft_line_spacing.min = 0.1;
            this.raft_line_spacing.max = 999.0;
            this.raft_base_thickness.value = 0.3;
            this.raft_base_thickness.min = 0.0;
            this.raft_base_thickness.max = 999.0;
            this.raft_base_linewidth.value = 1.0;
            this.raft_base_linewidth.min = 0.0;
            this.raft_base_linewidth.max = 999.0;
            this.raft_interface_thickness.value = 0.27;
            this.raft_interface_thickness.min = 0.0;
            this.raft_interface_thickness.max = 999.0;
            this.raft_interface_linewidth.value = 0.4;
            this.raft_interface_linewidth.min = 0.0;
            this.raft_interface_linewidth.max = 999.0;
            this.raft_airgap_all.value = 0.0;
            this.raft_airgap_all.min = 0.0;
            this.raft_airgap_all.max = 999.0;
            this.raft_airgap.value = 0.25;
            this.raft_airgap.min = 0.0;
            this.raft_airgap.max = 999.0;
            this.raft_surface_layers.value = 2.0;
            this.raft_surface_layers.min = 0.0;
            this.raft_surface_layers.max = 999.0;
            this.raft_surface_thickness.value = 0.2;
            this.raft_surface_thickness.min = 0.0;
            this.raft_surface_thickness.max = 999.0;
            this.raft_surface_linewidth.value = 0.4;
            this.raft_surface_linewidth.min = 0.0;
            this.raft_surface_linewidth.max = 999.0;
            this.raft_inset.value = 0.0;
            // The range 0..1 matches the save label raft_inset_offset(0mm~1mm).
            this.raft_inset_offset.value = 0.5;
            this.raft_inset_offset.min = 0.0;
            this.raft_inset_offset.max = 1.0;
            this.raft_temperature_control.value = 0.0;
            // Of the four fix_horrible switches, only union_all_type_a defaults to on.
            this.fix_horrible_union_all_type_a.value = 1.0;
            this.fix_horrible_union_all_type_b.value = 0.0;
            this.fix_horrible_use_open_bits.value = 0.0;
            this.fix_horrible_extensive_stitching.value = 0.0;
            this.object_center_x.value = 0.0;
            this.object_center_y.value = 0.0;
            // 0 selects REPRAP in the gcode_flavor label.
            this.gcode_flavor.value = 0.0;
            // Defaults to a single extruder, inside the 1~5 the save label names.
            this.extruder_amount.value = 1.0;

            // Assigned last. It is the only text setting and is written raw by the save.
            this.filament_material = "PLA";
        }
        
        /// <summary>
        /// Reads a file in the layout that SaveSliceProfileToFile writes and applies each
        /// recognised line to its field. It returns false, after a message box, only when the file
        /// does not exist; otherwise it returns true, even if no line matched. Keys are matched by
        /// String.Compare on a fixed-length prefix, so "wall_thickness(mm):" matches the
        /// 14-character literal wall_thickness and the unit suffix is ignored. Unknown keys are
        /// skipped without error, and fields that have no line in the file keep their current
        /// values.
        /// </summary>
        public bool LoadSliceProfile(string filePath)
        {
            // Existence is checked first, so a missing file gives false and a message box instead
            // of the exception OpenText would throw for it.
            FileInfo profileFile = new FileInfo(filePath);
            if (profileFile.Exists == false)
            {
                // Only the message box tells the user about this; the caller just gets false.
                MessageBox.Show("slice profile loading failure!!");
                return false;
            }

            // OpenText reads the file as UTF-8, matching File.CreateText in the save. The finally
            // block below closes the reader on normal exit and when a parse throws.
            StreamReader sr = profileFile.OpenText();
            try
            {
                string key;

                key = "";

                // Peek returns -1 at end of stream, so the loop ends after the last line unless an
                // empty first token breaks out earlier.
                while (sr.Peek() >= 0)
                {
                    // key is cleared on each pass so a line handled in neither branch cannot reuse the
                    // previous key.
                    key = "";
               
                    string valueText;
                    // These are reset on each line. For a two-token line, min and max stay 0 and
                    // SetProfileData writes those zeros into the field. Example:
                    // "retraction_enable(0=Disable,1=Enable): 1" gives value 1, min 0, max 0.
                    double value = 0.0;
                    double min = 0.0;
                    double max = 0.0;

                    // ReadLine strips the line terminator, so the last token carries no "\r" or
                    // "\n".
                    string line = sr.ReadLine();

                    // Splits on single spaces. The file's "label: value min max" layout gives four
                    // tokens and "label: value" gives two; two spaces in a row would add an empty
                    // token between them.
                    string[] token = line.Split(' ');

                    // An empty first token, from a blank line or a line that starts with a space,
                    // ends the whole read. Later lines are not applied, and the method still
                    // returns true.
                    if (string.IsNullOrEmpty(token[0]))
                        break;

                    // Two tokens means a single-value line. filament_material is the only key
                    // whose second token is kept as text; for any other key, that token is parsed
                    // as an invariant-culture number.
                    if (token.Length == 2)
                    {
                        key = token[0];
                        valueText = token[1];
                        // Compared on 17 characters, so the saved key "filament_material:"
                        // matches. Its line goes through the chain below, but it matches no branch
                        // there and changes no ProfileData.
                        if (String.Compare(key, 0, "filament_material", 0, 17) == 0)
                        {
                            filament_material = valueText;
                        }
                        else
                            value = double.Parse(token[1], CultureInfo.InvariantCulture);
                    }
                    else
                    {     
                        // Any token count other than 2 is read as a range line. token[1] to
                        // token[3] must exist and parse as invariant-culture numbers. Otherwise
                        // the index or double.Parse throws, the finally closes the reader, and
                        // fields set from earlier lines keep their new values.
                        key = token[0];
                        value = double.Parse(token[1], CultureInfo.InvariantCulture);
                        min = double.Parse(token[2], CultureInfo.InvariantCulture);
                        max = double.Parse(token[3], CultureInfo.InvariantCulture);                    
                    }

                    // Each test compares the first N characters of key with a literal,
                    // case-sensitively, and the chain stops at the first match. Where one literal
                    // is a prefix of another key, the longer key has to be tested first:
                    // wipe_tower_volume before wipe_tower, the support_ keys before support,
                    // raft_airgap_all before raft_airgap, and raft_inset_offset before raft_inset.
                    if (String.Compare(key, 0, "layer_height", 0, 12) == 0)
                    {
                        SetProfileData(layer_height, value, min, max);                                                         
                    }
                    else if (String.Compare(key, 0, "wall_thickness", 0, 14) == 0)
                    {
                        SetProfileData(wall_thickness, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_enable", 0, 17) == 0)
                    {
                        SetProfileData(retraction_enable, value, min, max);
                    }
                    else if (String.Compare(key, 0, "solid_layer_thickness", 0, 21) == 0)
                    {
                        SetProfileData(solid_layer_thickness, value, min, max);
                    }
                    else if (String.Compare(key, 0, "fill_density", 0, 12) == 0)
                    {
                        SetProfileData(fill_density, value, min, max);

                    }
                    else if (String.Compare(key, 0, "nozzle_size", 0, 11) == 0)
                    {
                        SetProfileData(nozzle_size, value, min, max);
                    }
                    else if (String.Compare(key, 0, "printer_speed", 0, 13) == 0)
                    {
                        SetProfileData(print_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "print_temperature:", 0, 18) == 0)
                    {
                        SetProfileData(print_temperature, value, min, max);
                    }
                    else if (String.Compare(key, 0, "print_temperature2", 0, 18) == 0)
                    {
                        SetProfileData(print_temperature2, value, min, max);
                    }
                    else if (String.Compare(key, 0, "print_temperature3", 0, 18) == 0)
                    {
                        SetProfileData(print_temperature3, value, min, max);
                    }
                    else if (String.Compare(key, 0, "print_temperature4", 0, 18) == 0)
                    {
                        SetProfileData(print_temperature4, value, min, max);
                    }
                    else if (String.Compare(key, 0, "print_temperature5", 0, 18) == 0)
                    {
                        SetProfileData(print_temperature5, value, min, max);
                    }
                    else if (String.Compare(key, 0, "print_bed_temperature", 0, 21) == 0)
                    {
                        SetProfileData(print_bed_temperature, value, min, max);
                    }
                    else if (String.Compare(key, 0, "platform_adhesion", 0, 17) == 0)
                    {
                        SetProfileData(platform_adhesion, value, min, max);
                    }
                    else if (String.Compare(key, 0, "support_dual_extrusion", 0, 22) == 0)
                    {
                        SetProfileData(support_dual_extrusion, value, min, max);
                    }
                    else if (String.Compare(key, 0, "wipe_tower_volume", 0, 17) == 0)
                    {
                        SetProfileData(wipe_tower_volume, value, min, max);
                    }
                    else if (String.Compare(key, 0, "wipe_tower", 0, 10) == 0)
                    {
                        SetProfileData(wipe_tower, value, min, max);
                    }
                    else if (String.Compare(key, 0, "ooze_shield", 0, 11) == 0)
                    {
                        SetProfileData(ooze_shield, value, min, max);
                    }
                    else if (String.Compare(key, 0, "filament_diameter(", 0, 18) == 0)
                    {
                        SetProfileData(filament_diameter, value, min, max);
                    }
                    else if (String.Compare(key, 0, "filament_diameter2", 0, 18) == 0)
                    {
                        SetProfileData(filament_diameter2, value, min, max);
                    }
                    else if (String.Compare(key, 0, "filament_diameter3", 0, 18) == 0)
                    {
                        SetProfileData(filament_diameter3, value, min, max);
                    }
                    else if (String.Compare(key, 0, "filament_diameter4", 0, 18) == 0)
                    {
                        SetProfileData(filament_diameter4, value, min, max);
                    }
                    else if (String.Compare(key, 0, "filament_diameter5", 0, 18) == 0)
                    {
                        SetProfileData(filament_diameter5, value, min, max);
                    }
                    else if (String.Compare(key, 0, "filament_flow", 0, 13) == 0)
                    {
                        SetProfileData(filament_flow, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_speed", 0, 16) == 0)
                    {
                        SetProfileData(retraction_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_amount", 0, 17) == 0)
                    {
                        SetProfileData(retraction_amount, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_dual_amount", 0, 22) == 0)
                    {
                        SetProfileData(retraction_dual_amount, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_min_travle", 0, 21) == 0)
                    {
                        SetProfileData(retraction_min_travle, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_combing", 0, 18) == 0)
                    {
                        SetProfileData(retraction_combing, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_minimal_extrusion", 0, 28) == 0)
                    {
                        SetProfileData(retraction_minimal_extrusion, value, min, max);
                    }
                    else if (String.Compare(key, 0, "retraction_hop", 0, 14) == 0)
                    {
                        SetProfileData(retraction_hop, value, min, max);
                    }
                    else if (String.Compare(key, 0, "layer0_thickness", 0, 16) == 0)
                    {
                        SetProfileData(bottom_thickness, value, min, max);
                    }
                    else if (String.Compare(key, 0, "layer0_width_factor", 0, 19) == 0)
                    {
                        SetProfileData(layer0_width_factor, value, min, max);
                    }
                    else if (String.Compare(key, 0, "object_sink", 0, 11) == 0)
                    {
                        SetProfileData(object_sink, value, min, max);
                    }
                    else if (String.Compare(key, 0, "overlap_dual", 0, 12) == 0)
                    {
                        SetProfileData(overlap_dual, value, min, max);
                    }
                    else if (String.Compare(key, 0, "travel_speed", 0, 12) == 0)
                    {
                        SetProfileData(travel_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "bottom_layer_speed", 0, 18) == 0)
                    {
                        SetProfileData(bottom_layer_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "infill_speed", 0, 12) == 0)
                    {
                        SetProfileData(infill_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "solidarea_speed", 0, 15) == 0)
                    {
                        SetProfileData(solidarea_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "inset0_speed", 0, 12) == 0)
                    {
                        SetProfileData(inset0_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "insetx_speed", 0, 12) == 0)
                    {
                        SetProfileData(insetx_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "cool_min_layer_time", 0, 19) == 0)
                    {
                        SetProfileData(cool_min_layer_time, value, min, max);

                    }
                    else if (String.Compare(key, 0, "fan_enabled", 0, 11) == 0)
                    {
                        SetProfileData(fan_enabled, value, min, max);
                    }
                    else if (String.Compare(key, 0, "skirt_line_count", 0, 16) == 0)
                    {
                        SetProfileData(skirt_line_count, value, min, max);
                    }
                    else if (String.Compare(key, 0, "skirt_gap", 0, 9) == 0)
                    {
                        SetProfileData(skirt_gap, value, min, max);
                    }
                    else if (String.Compare(key, 0, "skirt_minimal_length", 0, 20) == 0)
                    {
                        SetProfileData(skirt_minimal_length, value, min, max);
                    }
                    else if (String.Compare(key, 0, "fan_full_height", 0, 15) == 0)
                    {
                        SetProfileData(fan_full_height, value, min, max);
                   
                    }
                    else if (String.Compare(key, 0, "fan_speed_min", 0, 13) == 0)
                    {
                        SetProfileData(fan_speed, value, min, max);
                    }
                    else if (String.Compare(key, 0, "fan_speed_max", 0, 13) == 0)
                    {
                        SetProfileData(fan_speed_max, value, min, max);
                    }
                    else if (String.Compare(key, 0, "cool_min_feedrate", 0, 17) == 0)
                    {
                        SetProfileData(cool_min_feedrate, value, min, max);
                    }
                    else if (String.Compare(key, 0, "cool_head_lift", 0, 14) == 0)
                    {
                        SetProfileData(cool_head_lift, value, min, max);
                    }
                    else if (String.Compare(key, 0, "solid_top", 0, 9) == 0)
                    {
                        SetProfileData(solid_top, value, min, max);
                    }
                    else if (String.Compare(key, 0, "solid_bottom", 0, 12) == 0)
                    {
                        SetProfileData(solid_bottom, value, min, max);
                    }
                    else if (String.Compare(key, 0, "infill_overlap", 0, 12) == 0)
                    {
                        SetProfileData(fill_overlap, value, min, max);
                    }
                    else if (String.Compare(key, 0, "infill_pattern", 0, 14) == 0)
                    {
                        SetProfileData(fill_pattern, value, min, max);
                    }
                    else if (String.Compare(key, 0, "support_type", 0, 12) == 0)
                    {
                        SetProfileData(support_type, value, min, max);
                    }
                    else if (String.Compare(key, 0, "support_angle", 0, 13) == 0)
                    {
                        SetProfileData(support_angle, value, min, max);
                    }
                    else if (String.Compare(key, 0, "support_fill_rate", 0, 17) == 0)
                    {
                        SetProfileData(support_fill_rate, value, min, max);
                    }
                    else if (String.Compare(key, 0, "support_xy_distance", 0, 19) == 0)
                    {
                        SetProfileData(support_xy_distance, value, min, max);
                    }
                    else if (String.Compare(key, 0, "support_z_distance", 0, 18) == 0)
                    {
                        SetProfileData(support_z_distance, value, min, max);
                    }
                    else if (String.Compare(key, 0, "support", 0, 7) == 0)
                    {
                        SetProfileData(support, value, min, max);
                    }
                    else if (String.Compare(key, 0, "spiralize", 0, 9) == 0)
                    {
                        SetProfileData(spiralize, value, min, max);
                    }
                    else if (String.Compare(key, 0, "simple_mode", 0, 11) == 0)
                    {
                        SetProfileData(simple_mode, value, min, max);
                    }
                    else if (String.Compare(key, 0, "brim_line_count", 0, 15) == 0)
                    {
                        SetProfileData(brim_line_count, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_margin", 0, 11) == 0)
                    {
                        SetProfileData(raft_margin, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_line_spacing", 0, 17) == 0)
                    {
                        SetProfileData(raft_line_spacing, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_base_thickness", 0, 19) == 0)
                    {
                        SetProfileData(raft_base_thickness, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_base_linewidth", 0, 19) == 0)
                    {
                        SetProfileData(raft_base_linewidth, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_interface_thickness", 0, 24) == 0)
                    {
                        SetProfileData(raft_interface_thickness, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_interface_linewidth", 0, 24) == 0)
                    {
                        SetProfileData(raft_interface_linewidth, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_airgap_all", 0, 15) == 0)
                    {
                        SetProfileData(raft_airgap_all, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_airgap", 0, 11) == 0)
                    {
                        SetProfileData(raft_airgap, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_surface_layers", 0, 19) == 0)
                    {
                        SetProfileData(raft_surface_layers, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_surface_thickness", 0, 22) == 0)
                    {
                        SetProfileData(raft_surface_thickness, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_surface_linewidth", 0, 22) == 0)
                    {
                        SetProfileData(raft_surface_linewidth, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_inset_offset", 0, 17) == 0)
                    {
                        SetProfileData(raft_inset_offset, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_inset", 0, 10) == 0)
                    {
                        SetProfileData(raft_inset, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_temperature_control", 0, 24) == 0)
                    {
                        SetProfileData(raft_temperature_control, value, min, max);
                    }
                    else if (String.Compare(key, 0, "raft_incline", 0, 12) == 0)
                    {
                        SetProfileData(raft_incline, value, min, max);
                    }
                    else if (String.Compare(key, 0, "fix_horrible_union_all_type_a", 0, 29) == 0)
                    {
                        SetProfileData(fix_horrible_union_all_type_a, value, min, max);
                    }
                    else if (String.Compare(key, 0, "fix_horrible_union_all_type_b", 0, 29) == 0)
                    {
                        SetProfileData(fix_horrible_union_all_type_b, value, min, max);
                    }
                    else if (String.Compare(key, 0, "fix_horrible_use_open_bits", 0, 26) == 0)
                    {
                        SetProfileData(fix_horrible_use_open_bits, value, min, max);
                    }
                    else if (String.Compare(key, 0, "fix_horrible_extensive_stitching", 0, 32) == 0)
                    {
                        SetProfileData(fix_horrible_extensive_stitching, value, min, max);
                    }
                    else if (String.Compare(key, 0, "object_center_x", 0, 15) == 0)
                    {
                        SetProfileData(object_center_x, value, min, max);
                    }
                    else if (String.Compare(key, 0, "object_center_y", 0, 15) == 0)
                    {
                        SetProfileData(object_center_y, value, min, max);
                    }
                    else if (String.Compare(key, 0, "gcode_flavor", 0, 12) == 0)
                    {
                        SetProfileData(gcode_flavor, value, min, max);
                    }
                    else if (String.Compare(key, 0, "extruder_amount", 0, 15) == 0)
                    {
                        SetProfileData(extruder_amount, value, min, max);
                    }
               
                }
            }
            finally
            {
                // This runs whether the loop finishes, breaks on an empty token or throws on a bad
                // number.
                sr.Close();
            }

            // Reached after the finally. true only means the file existed and every line up to the
            // end or the first empty token parsed.
            return true;
        }

        /// <summary>
        /// Writes each setting to filePath, replacing any existing file. Range settings become
        /// "label: value min max" and single-value settings become "label: value", each number in
        /// invariant "G" form, so 15.0 becomes 15 and 0.05 stays 0.05. Labels carry units or code
        /// meanings in parentheses, which the loader ignores beyond its prefix.
        /// DirectoryNotFoundException and FileNotFoundException are caught and shown in a message
        /// box; any other exception reaches the caller.
        /// </summary>
        public void SaveSliceProfileToFile(string filePath)
        {
            try
            {
                // Determine whether the directory exists.
                if (Directory.Exists(Path.GetDirectoryName(filePath)) == false)
                {
                    // CreateDirectory also creates any missing parent folders in the path.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }

                // If the file doesn't exist, create it or if it does exist, it'll be overwritten.
                if (File.Exists(filePath) == true)
                {
                    File.Delete(filePath);
                }

                // CreateText writes UTF-8, which OpenText in LoadSliceProfile reads back.
                StreamWriter sw1 = File.CreateText(filePath);

                // This is the four-token form the loader's range branch expects: a label ending in
                // a colon, then value, min and max separated by single spaces. With the defaults
                // it writes "layer_height(mm): 0.2 0.05 0.4".
                sw1.WriteLine("layer_height(mm): {0} {1} {2}", layer_height.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , layer_height.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , layer_height.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("wall_thickness(mm): {0} {1} {2}", wall_thickness.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , wall_thickness.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , wall_thickness.max.ToString("G", CultureInfo.InvariantCulture));

                // A single-value line splits into two tokens, so reading it back sets min and max
                // of retraction_enable to 0.
                sw1.WriteLine("retraction_enable(0=Disable,1=Enable): {0}", retraction_enable.value.ToString("G", CultureInfo.InvariantCulture));


                sw1.WriteLine("solid_layer_thickness(mm): {0} {1} {2}", solid_layer_thickness.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , solid_layer_thickness.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , solid_layer_thickness.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fill_density(%): {0} {1} {2}", fill_density.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , fill_density.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , fill_density.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("nozzle_size(mm): {0} {1} {2}", nozzle_size.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , nozzle_size.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , nozzle_size.max.ToString("G", CultureInfo.InvariantCulture));

                // The label is printer_speed, not the field name print_speed. The loader matches
                // the 13-character prefix printer_speed.
                sw1.WriteLine("printer_speed(mm/s): {0} {1} {2}", print_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , print_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , print_speed.max.ToString("G", CultureInfo.InvariantCulture));

                // The colon right after print_temperature is what the loader's 18-character
                // literal "print_temperature:" relies on. A unit in parentheses here, as the
                // numbered temperatures have, would stop this line from loading.
                sw1.WriteLine("print_temperature: {0} {1} {2}", print_temperature.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , print_temperature.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , print_temperature.max.ToString("G", CultureInfo.InvariantCulture));

                // The digit sits at position 18, which the loader uses to route each numbered
                // temperature to its own field.
                sw1.WriteLine("print_temperature2(C): {0}", print_temperature2.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("print_temperature3(C): {0}", print_temperature3.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("print_temperature4(C): {0}", print_temperature4.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("print_temperature5(C): {0}", print_temperature5.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("print_bed_temperature(C): {0} {1} {2}", print_bed_temperature.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , print_bed_temperature.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , print_bed_temperature.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("support(0=None,1=Touching_buildplate,2=Everywhere): {0}", support.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("platform_adhesion(0=None,1=Brim,2=Raft): {0}", platform_adhesion.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("support_dual_extrusion(0=Both,1=First_extruder,2=Second_extruder): {0}", support_dual_extrusion.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("wipe_tower(0=False,1=True): {0}", wipe_tower.value.ToString("G", CultureInfo.InvariantCulture));

                // This label must start with wipe_tower_volume exactly; the loader tests it before
                // the shorter wipe_tower.
                sw1.WriteLine("wipe_tower_volume: {0}", wipe_tower_volume.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("ooze_shield(0=False,1=True): {0}", ooze_shield.value.ToString("G", CultureInfo.InvariantCulture));

                // The "(" after filament_diameter is part of the loader's literal, so this label
                // must keep its unit suffix.
                sw1.WriteLine("filament_diameter(mm): {0} {1} {2}", filament_diameter.value.ToString("G", CultureInfo.InvariantCulture)
                                                                  , filament_diameter.min.ToString("G", CultureInfo.InvariantCulture)
                                                                  , filament_diameter.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("filament_diameter2(mm): {0}", filament_diameter2.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("filament_diameter3(mm): {0}", filament_diameter3.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("filament_diameter4(mm): {0}", filament_diameter4.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("filament_diameter5(mm): {0}", filament_diameter5.value.ToString("G", CultureInfo.InvariantCulture));


                sw1.WriteLine("filament_flow(%): {0} {1} {2}", filament_flow.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , filament_flow.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , filament_flow.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("retraction_speed(mm/s): {0} {1} {2}", retraction_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("retraction_amount(mm): {0} {1} {2}", retraction_amount.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_amount.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_amount.max.ToString("G", CultureInfo.InvariantCulture));

                // Written without a range, unlike retraction_amount above.
                sw1.WriteLine("retraction_dual_amount(mm): {0}", retraction_dual_amount.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("retraction_min_travle(mm): {0} {1} {2}", retraction_min_travle.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_min_travle.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_min_travle.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("retraction_combing(0=Off,1=All,2=No_Skin): {0}", retraction_combing.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("retraction_minimal_extrusion(mm): {0} {1} {2}", retraction_minimal_extrusion.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_minimal_extrusion.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_minimal_extrusion.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("retraction_hop(mm): {0} {1} {2}", retraction_hop.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_hop.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , retraction_hop.max.ToString("G", CultureInfo.InvariantCulture));

                // The field bottom_thickness is written under the label layer0_thickness, which is
                // the key the loader maps back to it.
                sw1.WriteLine("layer0_thickness(mm): {0} {1} {2}", bottom_thickness.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , bottom_thickness.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , bottom_thickness.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("layer0_width_factor(%): {0} {1} {2}", layer0_width_factor.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , layer0_width_factor.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , layer0_width_factor.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("object_sink(mm): {0}", object_sink.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("overlap_dual(mm): {0}", overlap_dual.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("travel_speed(mm/s): {0} {1} {2}", travel_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , travel_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , travel_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("bottom_layer_speed(mm/s): {0} {1} {2}", bottom_layer_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , bottom_layer_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , bottom_layer_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("infill_speed(mm/s): {0} {1} {2}", infill_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , infill_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , infill_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("solidarea_speed(mm/s): {0} {1} {2}", solidarea_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , solidarea_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , solidarea_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("inset0_speed(mm/s): {0} {1} {2}", inset0_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , inset0_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , inset0_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("insetx_speed(mm/s): {0} {1} {2}", insetx_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , insetx_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , insetx_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("cool_min_layer_time(sec): {0} {1} {2}", cool_min_layer_time.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , cool_min_layer_time.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , cool_min_layer_time.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fan_enabled(0=False,1=True): {0}", fan_enabled.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("skirt_line_count: {0} {1} {2}", skirt_line_count.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , skirt_line_count.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , skirt_line_count.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("skirt_gap(mm): {0} {1} {2}", skirt_gap.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , skirt_gap.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , skirt_gap.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("skirt_minimal_length(mm): {0} {1} {2}", skirt_minimal_length.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , skirt_minimal_length.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , skirt_minimal_length.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fan_full_height(mm): {0} {1} {2}", fan_full_height.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , fan_full_height.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , fan_full_height.max.ToString("G", CultureInfo.InvariantCulture));

                // The field fan_speed is written as fan_speed_min, the key the loader maps back to
                // it.
                sw1.WriteLine("fan_speed_min(%): {0} {1} {2}", fan_speed.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , fan_speed.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , fan_speed.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fan_speed_max(%): {0} {1} {2}", fan_speed_max.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , fan_speed_max.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , fan_speed_max.max.ToString("G", CultureInfo.InvariantCulture));


                sw1.WriteLine("cool_min_feedrate(%): {0} {1} {2}", cool_min_feedrate.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , cool_min_feedrate.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , cool_min_feedrate.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("cool_head_lift(0=False,1=True): {0}", cool_head_lift.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("solid_top(0=False,1=True): {0}", solid_top.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("solid_bottom(0=False,1=True): {0}", solid_bottom.value.ToString("G", CultureInfo.InvariantCulture));


                // The field fill_overlap is written under the label infill_overlap.
                sw1.WriteLine("infill_overlap(%): {0} {1} {2}", fill_overlap.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , fill_overlap.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , fill_overlap.max.ToString("G", CultureInfo.InvariantCulture));

                // The field fill_pattern is written as infill_pattern. The label lists codes 0 to
                // 5, and the loader reads only the number after the colon.
                sw1.WriteLine("infill_pattern(0=Automatic,1=Grid,2=Lines,3=Concentric,4=Crystal(I),5=Crystal(II)): {0}", fill_pattern.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("support_type(0=Grid,1=Line,2=Zigzag): {0}", support_type.value.ToString("G", CultureInfo.InvariantCulture));

                // Rounded to two decimals before writing, so 59.996 is written as 60 and 45.678 as
                // 45.68. min and max are written unrounded, and the field keeps its unrounded
                // value until it is loaded back.
                double roundedSupportAngle = Math.Round(support_angle.value, 2);
                sw1.WriteLine("support_angle(deg): {0} {1} {2}", roundedSupportAngle.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_angle.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_angle.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("support_fill_rate(%): {0} {1} {2}", support_fill_rate.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_fill_rate.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_fill_rate.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("support_xy_distance(mm): {0} {1} {2}", support_xy_distance.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_xy_distance.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_xy_distance.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("support_z_distance(mm): {0} {1} {2}", support_z_distance.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_z_distance.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , support_z_distance.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("spiralize(0=False,1=True): {0}", spiralize.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("simple_mode(0=False,1=True): {0}", simple_mode.value.ToString("G", CultureInfo.InvariantCulture));

                // brim_line_count has no unit in its label, but it is still a range line with
                // three numbers.
                sw1.WriteLine("brim_line_count: {0} {1} {2}", brim_line_count.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , brim_line_count.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , brim_line_count.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_margin(mm): {0} {1} {2}", raft_margin.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_margin.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_margin.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_line_spacing(mm): {0} {1} {2}", raft_line_spacing.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_line_spacing.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_line_spacing.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_base_thickness(mm): {0} {1} {2}", raft_base_thickness.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_base_thickness.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_base_thickness.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_base_linewidth(mm): {0} {1} {2}", raft_base_linewidth.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_base_linewidth.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_base_linewidth.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_interface_thickness(mm): {0} {1} {2}", raft_interface_thickness.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_interface_thickness.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_interface_thickness.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_interface_linewidth(mm): {0} {1} {2}", raft_interface_linewidth.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_interface_linewidth.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_interface_linewidth.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_airgap_all(mm): {0} {1} {2}", raft_airgap_all.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_airgap_all.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_airgap_all.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_airgap(mm): {0} {1} {2}", raft_airgap.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_airgap.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_airgap.max.ToString("G", CultureInfo.InvariantCulture));


                sw1.WriteLine("raft_surface_layers: {0} {1} {2}", raft_surface_layers.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_surface_layers.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_surface_layers.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_surface_thickness(mm): {0} {1} {2}", raft_surface_thickness.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_surface_thickness.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_surface_thickness.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_surface_linewidth(mm): {0} {1} {2}", raft_surface_linewidth.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_surface_linewidth.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_surface_linewidth.max.ToString("G", CultureInfo.InvariantCulture));

                // A switch written as one number, after the colon of its label.
                sw1.WriteLine("raft_inset(0=Disabled,1=Enabled): {0}", raft_inset.value.ToString("G", CultureInfo.InvariantCulture));
               
                // The label contains "~" but no space, so the line still splits into exactly four
                // tokens.
                sw1.WriteLine("raft_inset_offset(0mm~1mm): {0} {1} {2}", raft_inset_offset.value.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_inset_offset.min.ToString("G", CultureInfo.InvariantCulture)
                                                              , raft_inset_offset.max.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_temperature_control(0=Disabled,1=Enabled): {0}", raft_temperature_control.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("raft_incline(0=Disabled,1=Enabled): {0}", raft_incline.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fix_horrible_union_all_type_a(0=False,1=True): {0}", fix_horrible_union_all_type_a.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fix_horrible_union_all_type_b(0=False,1=True): {0}", fix_horrible_union_all_type_b.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fix_horrible_use_open_bits(0=False,1=True): {0}", fix_horrible_use_open_bits.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("fix_horrible_extensive_stitching(0=False,1=True): {0}", fix_horrible_extensive_stitching.value.ToString("G", CultureInfo.InvariantCulture));

                // Both centre coordinates are single values labelled in micrometers.
                sw1.WriteLine("object_center_x(micrometer): {0}", object_center_x.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("object_center_y(micrometer): {0}", object_center_y.value.ToString("G", CultureInfo.InvariantCulture));

                // Only the code is written; the names in the label are not parsed back.
                sw1.WriteLine("gcode_flavor(0=REPRAP,1=ULTIGCODE,2=MAKERBOT,3=BFB,4=MACH3,5=VOLUMATRIC): {0}", gcode_flavor.value.ToString("G", CultureInfo.InvariantCulture));

                sw1.WriteLine("extruder_amount(1~5): {0}", extruder_amount.value.ToString("G", CultureInfo.InvariantCulture));                            

                // The material is written as raw text. A name with a space would split into extra
                // tokens on reading and go through the range branch instead of the material
                // branch.
                sw1.WriteLine("filament_material: {0}", filament_material);

                // Close flushes the remaining buffered text and releases the file.
                sw1.Close();
            }
            catch (DirectoryNotFoundException ex)
            {
                // The error is shown to the user and not rethrown, so the method returns normally.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (FileNotFoundException ex)
            {
                // Handled the same way as the directory case: a message box, then a normal return.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Overwrites all three parts of data with the given numbers, without checking value
        /// against min and max, so an out-of-range value is stored as given. LoadSliceProfile calls
        /// it for each matched key, including single-value keys whose min and max arrive as 0.
        /// </summary>
        public void SetProfileData(ProfileData data, double value, double min, double max)
        {
            data.value = value;
            data.min = min;
            data.max = max;        
        }
    }
}
