/*
 * Holds one printer's machine settings and moves them between memory, a fixed set of defaults and
 * a text file of "key: value" lines. SetProfileDataDefault fills the fields with hard-coded
 * values. LoadMachineProfile overwrites only the fields whose keys it finds in the file, so any
 * setting the file lacks keeps whatever it held before the call. SaveMachineProfileToFile writes
 * the current values back in a layout the loader can parse. Most numeric settings are ProfileData
 * objects with a value and a min/max pair, and every load assignment to them goes through
 * SetProfileData. Model names and material lists are plain strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms; 
using System.IO;
using System.Linq;

namespace SwAddin3Dwox
{
    /// <summary>
    /// Mutable settings container with public fields. Callers read and write the fields directly.
    /// Nothing here guards against concurrent use or checks a value against its min/max.
    /// </summary>
    public class MachineProfile
    {
        /// <summary>
        /// Model names are free text taken from the file. When the file line has exactly three
        /// tokens, the loader rejoins the two value tokens with one space.
        /// </summary>
        public string machine_model;
        public string group_model;

        /// <summary>
        /// Every ProfileData field is created here, so the defaults and the loader can assign
        /// .value, .min and .max without null checks.
        /// </summary>
        public ProfileData machine_width = new ProfileData();
        public ProfileData machine_depth = new ProfileData();
        public ProfileData machine_height = new ProfileData();

        public ProfileData machine_width_offset = new ProfileData();
        public ProfileData machine_depth_offset = new ProfileData();
        public ProfileData machine_shape = new ProfileData();
        public ProfileData machine_center_is_zero = new ProfileData();

        public ProfileData machine_max_feedrate_X = new ProfileData();
        public ProfileData machine_max_feedrate_Y = new ProfileData();
        public ProfileData machine_max_feedrate_Z = new ProfileData();
        public ProfileData machine_max_feedrate_E = new ProfileData();

        public ProfileData machine_min_feedrate = new ProfileData();

        public ProfileData machine_acceleration = new ProfileData();

        public ProfileData machine_max_acceleration_X = new ProfileData();
        public ProfileData machine_max_acceleration_Y = new ProfileData();
        public ProfileData machine_max_acceleration_Z = new ProfileData();
        public ProfileData machine_max_acceleration_E = new ProfileData();

        public ProfileData machine_max_jerk_XY = new ProfileData();
        public ProfileData machine_max_jerk_Z = new ProfileData();
        public ProfileData machine_max_jerk_E = new ProfileData();

        public ProfileData has_heated_bed = new ProfileData();
        public ProfileData auto_center = new ProfileData();
        public ProfileData extruder_count = new ProfileData();
        public ProfileData cooling_control_enabled = new ProfileData();
        public ProfileData fan_speed_low_limit_value = new ProfileData();
        public ProfileData material_selection_enabled = new ProfileData();
        /// <summary>
        /// Underscore-separated strings kept exactly as read or defaulted. Only available_materials
        /// is split into a list.
        /// </summary>
        public string material_available_index;
        public string available_materials;
        public ProfileData raft_base_fan_control_enabled = new ProfileData();
        public ProfileData raft_base_retraction_amount = new ProfileData();
        public ProfileData raft_base_pathLengthLimit_enabled = new ProfileData();
        public ProfileData restrict_frontUpperRegion_enabled = new ProfileData();
        public ProfileData restrict_rearQuadRegion_enabled = new ProfileData();

        public ProfileData startcode_Z_leveling = new ProfileData();
        public ProfileData startcode_Z_offsetFuction_value = new ProfileData();

        public string start_temperature_code;
        public string start_temperature_code2;
        public string start_default_code;
        public string end_default_code;

        public ProfileData default_cam_distance = new ProfileData();
        public ProfileData replication_print = new ProfileData();

        /// <summary>
        /// Derived from available_materials by splitting on '_'. It is rebuilt only by
        /// SetProfileDataDefault or by a file line for available_materials, so it stays null until
        /// one of those runs.
        /// </summary>
        public List<string> available_material_list;

        public bool openMode;

        public ProfileData thumbnail_image_width = new ProfileData();
        public ProfileData thumbnail_image_height = new ProfileData();
        public ProfileData company_code = new ProfileData();

        public ProfileData has_web_camera = new ProfileData();
        public ProfileData gcode_flavor = new ProfileData();

        /// <summary>
        /// Does no setup. String fields start null, the list starts null and openMode starts false
        /// until SetProfileDataDefault or LoadMachineProfile runs.
        /// </summary>
        public MachineProfile()
        {

        }

        /// <summary>
        /// Sets only the .value of each ProfileData and leaves .min and .max as they were. Calling
        /// this before LoadMachineProfile gives every key missing from the file a defined value.
        /// </summary>
        public void SetProfileDataDefault()
        {
            // The same literal is used for both model and group, so the two names match until a
            // file changes one of them.
            machine_model = "DP200";
            group_model = "DP200";

            // Width, depth and height are in millimetres, as the save labels show.
            machine_width.value = 210;
            machine_depth.value = 200;
            machine_height.value = 195;
            machine_width_offset.value = 0;
            machine_depth_offset.value = 0;
            machine_shape.value = 0;
            machine_center_is_zero.value = 0;

            machine_max_feedrate_X.value = 600;
            machine_max_feedrate_Y.value = 600;
            machine_max_feedrate_Z.value = 40;
            machine_max_feedrate_E.value = 25;

            // This is the only fractional default among the feedrates. It is written with the "G"
            // format, so it round-trips as "0.01".
            machine_min_feedrate.value = 0.01;

            machine_acceleration.value = 2500;

            machine_max_acceleration_X.value = 2500;
            machine_max_acceleration_Y.value = 2500;
            machine_max_acceleration_Z.value = 2500;
            machine_max_acceleration_E.value = 10000;

            machine_max_jerk_XY.value = 25;
            machine_max_jerk_Z.value = 0.4;
            machine_max_jerk_E.value = 5;

            has_heated_bed.value = 1;
            auto_center.value = 0;
            extruder_count.value = 1;
            cooling_control_enabled.value = 1;
            fan_speed_low_limit_value.value = 3;
            material_selection_enabled.value = 1;
            material_available_index = "0_1";
            available_materials = "PLA_ABS";

            raft_base_fan_control_enabled.value = 0;
            // A negative default. The loader's invariant-culture parse reads the leading minus
            // sign.
            raft_base_retraction_amount.value = -6.0;
            raft_base_pathLengthLimit_enabled.value = 0;

            restrict_frontUpperRegion_enabled.value = 1;
            restrict_rearQuadRegion_enabled.value = 1;

            startcode_Z_leveling.value = 3;
            startcode_Z_offsetFuction_value.value = -0.15;

            default_cam_distance.value = 420;

            thumbnail_image_width.value = 300;
            thumbnail_image_height.value = 360;

            company_code.value = 0;
            has_web_camera.value = 1;
            gcode_flavor.value = 0;

            // "PLA_ABS" splits into the two-item list ["PLA", "ABS"]. The list must be rebuilt
            // here because it is not linked to the string.
            available_material_list = available_materials.Split('_').ToList();

            // openMode is only ever assigned here in this class. The loader and the saver leave it
            // untouched.
            openMode = false;
        }

        /// <summary>
        /// Reads the file line by line. Each line splits on single spaces into a key token and one
        /// to three value tokens. Two passes decide what the line updates: the first handles the
        /// four string settings, the second dispatches numeric keys to SetProfileData. The method
        /// returns false only when the file does not exist. Parse errors escape as exceptions after
        /// the reader is closed.
        /// </summary>
        public bool LoadMachineProfile(string filePath)
        {
            FileInfo machineProfileFile = new FileInfo(filePath);

            // A missing file shows a message box and returns false with every field unchanged.
            // Callers that need defaults must have set them already.
            if (machineProfileFile.Exists == false)
            {
                MessageBox.Show("slice profile loading failure!!");
                return false;
            }
            // The reader is opened outside the try block. If opening fails, the exception
            // propagates and there is nothing to close.
            StreamReader reader = machineProfileFile.OpenText();
            try
            {
                // Peek returns -1 at end of stream, so the loop runs once per remaining line.
                while (reader.Peek() >= 0)
                {
                    string target_string = "";
                    double profile_data = 0;
                    double min_value = 0;
                    double max_value = 0;

                    string getline = reader.ReadLine();
                    // The split is on a single space, so two adjacent spaces produce an empty
                    // token. For example, "key:  5" becomes ["key:", "", "5"], and parsing the
                    // empty second token throws FormatException.
                    string[] buffer = getline.Split(' ');

                    // An empty line, or a line starting with a space, stops the whole read here
                    // rather than skipping that line. Later lines are ignored and the method still
                    // returns true.
                    if (string.IsNullOrEmpty(buffer[0]))
                        break;

                    // Two tokens means one value, for example "machine_model: DP200".
                    if (buffer.Length == 2)
                    {
                        target_string = buffer[0];
                        string value = buffer[1];

                        // Compare with a length of key.Length is a case-sensitive prefix test.
                        // "machine_model:" matches because its first 13 characters equal
                        // "machine_model", so the colon, and any annotation the saver writes after
                        // the key, does not block a match.
                        if (string.Compare(target_string, 0, "machine_model", 0, "machine_model".Length, false) == 0)
                        {
                            machine_model = value;
                        } 
                        else if (string.Compare(target_string, 0, "group_model", 0, "group_model".Length, false) == 0)
                        {
                            group_model = value;
                        }
                        else if (string.Compare(target_string, 0, "material_available_index", 0, "material_available_index".Length, false) == 0)
                        {
                            material_available_index = value;
                        }
                        else if (string.Compare(target_string, 0, "available_materials", 0, "available_materials".Length, false) == 0)
                        {
                            available_materials = value;
                            available_material_list = available_materials.Split('_').ToList();
                        }
                        else
                        {
                            // A numeric key with only a value token leaves min_value and max_value
                            // at 0. SetProfileData then stores 0 for both, replacing any earlier
                            // range. Unknown keys still reach this parse, so a non-numeric value
                            // under an unrecognised key throws.
                            profile_data = Double.Parse(buffer[1], System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    else if (buffer.Length == 3)
                    {
                        // Three tokens are accepted so that a model name containing one space
                        // survives a save and reload.
                        target_string = buffer[0];
                        string value = buffer[1];
                        string value2 = buffer[2];

                        if (string.Compare(target_string, 0, "machine_model", 0, "machine_model".Length, false) == 0)
                        {
                            machine_model = value;
                            // A trailing space gives an empty third token. For example,
                            // "machine_model: DP200 " splits into ["machine_model:", "DP200", ""],
                            // so no extra space is appended and the name stays "DP200".
                            if (value2.Length > 0)
                            {
                                machine_model += " ";
                                machine_model += value2;
                            }
                        }
                        else if (string.Compare(target_string, 0, "group_model", 0, "group_model".Length, false) == 0)
                        {
                            // Same rejoining as the model name: "group_model: A B" yields "A B".
                            group_model = value;
                            if (value2.Length > 0)
                            {
                                group_model += " ";
                                group_model += value2;
                            }
                        }
                        else if (string.Compare(target_string, 0, "material_available_index", 0, "material_available_index".Length, false) == 0)
                        {
                            // Only the first value token is kept for the index string. A third
                            // token is dropped.
                            material_available_index = value;
                        }
                        else if (string.Compare(target_string, 0, "available_materials", 0, "available_materials".Length, false) == 0)
                        {
                            available_materials = value;
                            available_material_list = available_materials.Split('_').ToList();
                        }
                        else
                        {
                            // For numeric keys the third token is not read, so min and max stay 0
                            // as in the two-token case.
                            profile_data = Double.Parse(buffer[1], System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        // Four or more tokens are treated as "key value min max", and extra tokens
                        // beyond four are ignored. The same else branch is taken for a one-token
                        // line, where buffer[1] throws IndexOutOfRangeException. A model name with
                        // two spaces also lands here, and Double.Parse throws FormatException on
                        // the name.
                        target_string = buffer[0];
                        profile_data = Double.Parse(buffer[1], System.Globalization.CultureInfo.InvariantCulture);
                        min_value = Double.Parse(buffer[2], System.Globalization.CultureInfo.InvariantCulture);
                        max_value = Double.Parse(buffer[3], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // This second chain runs for every line, including the string keys above.
                    // Those keys match none of the prefixes below, so they fall through without
                    // effect. A line whose key matches nothing is discarded.
                    if (string.Compare(target_string, 0, "machine_width(mm)", 0, "machine_width(mm)".Length, false) == 0)
                    {
                        SetProfileData(machine_width, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_depth(mm)", 0, "machine_depth(mm)".Length, false) == 0)
                    {
                        SetProfileData(machine_depth, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_height", 0, "machine_height".Length, false) == 0)
                    {
                        // "machine_height" has no "(mm)" in its key, so any line starting with
                        // that text matches. The saved "machine_height(mm):" is one such line.
                        SetProfileData(machine_height, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_width_offset", 0, "machine_width_offset".Length, false) == 0)
                    {
                        // This branch is reachable despite the earlier width test.
                        // "machine_width_offset(mm):" differs from "machine_width(mm)" at the
                        // character after "machine_width" ('_' versus '('), so it does not match
                        // that earlier key.
                        SetProfileData(machine_width_offset, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_depth_offset", 0, "machine_depth_offset".Length, false) == 0)
                    {
                        SetProfileData(machine_depth_offset, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_shape", 0, "machine_shape".Length, false) == 0)
                    {
                        SetProfileData(machine_shape, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_center_is_zero", 0, "machine_center_is_zero".Length, false) == 0)
                    {
                        SetProfileData(machine_center_is_zero, profile_data, min_value, max_value);
                    }

                    else if (string.Compare(target_string, 0, "machine_max_feedrate_X", 0, "machine_max_feedrate_X".Length, false) == 0)
                    {
                        // The X, Y, Z and E keys share a long prefix and differ only in the final
                        // letter, so each reaches its own branch.
                        SetProfileData(machine_max_feedrate_X, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_feedrate_Y", 0, "machine_max_feedrate_Y".Length, false) == 0)
                    {
                        SetProfileData(machine_max_feedrate_Y, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_feedrate_Z", 0, "machine_max_feedrate_Z".Length, false) == 0)
                    {
                        SetProfileData(machine_max_feedrate_Z, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_feedrate_E", 0, "machine_max_feedrate_E".Length, false) == 0)
                    {
                        SetProfileData(machine_max_feedrate_E, profile_data, min_value, max_value);
                    }

                    else if (string.Compare(target_string, 0, "machine_min_feedrate", 0, "machine_min_feedrate".Length, false) == 0)
                    {
                        // The saver writes "machine_min_feedrate(mm/s):", which begins with this
                        // key and is therefore matched here.
                        SetProfileData(machine_min_feedrate, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_acceleration", 0, "machine_acceleration".Length, false) == 0)
                    {
                        // "machine_acceleration" cannot catch the per-axis lines because those
                        // begin "machine_max_", which differs from "machine_acc" after "machine_".
                        SetProfileData(machine_acceleration, profile_data, min_value, max_value);
                    }

                    else if (string.Compare(target_string, 0, "machine_max_acceleration_X", 0, "machine_max_acceleration_X".Length, false) == 0)
                    {
                        SetProfileData(machine_max_acceleration_X, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_acceleration_Y", 0, "machine_max_acceleration_Y".Length, false) == 0)
                    {
                        SetProfileData(machine_max_acceleration_Y, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_acceleration_Z", 0, "machine_max_acceleration_Z".Length, false) == 0)
                    {
                        SetProfileData(machine_max_acceleration_Z, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_acceleration_E", 0, "machine_max_acceleration_E".Length, false) == 0)
                    {
                        SetProfileData(machine_max_acceleration_E, profile_data, min_value, max_value);
                    }

                    else if (string.Compare(target_string, 0, "machine_max_jerk_XY", 0, "machine_max_jerk_XY".Length, false) == 0)
                    {
                        // The XY key is tested before Z and E, but none of the three is a prefix
                        // of another, so the order does not matter here.
                        SetProfileData(machine_max_jerk_XY, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_jerk_Z", 0, "machine_max_jerk_Z".Length, false) == 0)
                    {
                        SetProfileData(machine_max_jerk_Z, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "machine_max_jerk_E", 0, "machine_max_jerk_E".Length, false) == 0)
                    {
                        SetProfileData(machine_max_jerk_E, profile_data, min_value, max_value);
                    }

                    else if (string.Compare(target_string, 0, "has_heated_bed", 0, "has_heated_bed".Length, false) == 0)
                    {
                        SetProfileData(has_heated_bed, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "auto_center", 0, "auto_center".Length, false) == 0)
                    {
                        SetProfileData(auto_center, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "extruder_count", 0, "extruder_count".Length, false) == 0)
                    {
                        // Stored as a double like every numeric setting. Whole numbers such as 1
                        // are written back as "1" by the "G" format.
                        SetProfileData(extruder_count, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "cooling_control_enabled", 0, "cooling_control_enabled".Length, false) == 0)
                    {
                        SetProfileData(cooling_control_enabled, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "fan_speed_low_limit_value", 0, "fan_speed_low_limit_value".Length, false) == 0)
                    {
                        SetProfileData(fan_speed_low_limit_value, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "material_selection_enabled", 0, "material_selection_enabled".Length, false) == 0)
                    {
                        SetProfileData(material_selection_enabled, profile_data, min_value, max_value);
                    }

                    else if (string.Compare(target_string, 0, "raft_base_fan_control_enabled", 0, "raft_base_fan_control_enabled".Length, false) == 0)
                    {
                        SetProfileData(raft_base_fan_control_enabled, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "raft_base_retraction_amount", 0, "raft_base_retraction_amount".Length, false) == 0)
                    {
                        // This is one of the three settings the saver writes with min and max, so
                        // its range survives a save and reload.
                        SetProfileData(raft_base_retraction_amount, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "raft_base_pathLengthLimit_enabled", 0, "raft_base_pathLengthLimit_enabled".Length, false) == 0)
                    {
                        SetProfileData(raft_base_pathLengthLimit_enabled, profile_data, min_value, max_value);
                    }

                    else if (string.Compare(target_string, 0, "restrict_frontUpperRegion_enabled", 0, "restrict_frontUpperRegion_enabled".Length, false) == 0)
                    {
                        SetProfileData(restrict_frontUpperRegion_enabled, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "restrict_rearQuadRegion_enabled", 0, "restrict_rearQuadRegion_enabled".Length, false) == 0)
                    {
                        SetProfileData(restrict_rearQuadRegion_enabled, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "startcode_Z_leveling", 0, "startcode_Z_leveling".Length, false) == 0)
                    {
                        // Also saved with min and max, so the four-token branch fills all three
                        // values on reload.
                        SetProfileData(startcode_Z_leveling, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "startcode_Z_offsetFuction_value", 0, "startcode_Z_offsetFuction_value".Length, false) == 0)
                    {
                        SetProfileData(startcode_Z_offsetFuction_value, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "default_cam_distance", 0, "default_cam_distance".Length, false) == 0)
                    {
                        SetProfileData(default_cam_distance, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "thumbnail_image_width", 0, "thumbnail_image_width".Length, false) == 0)
                    {
                        SetProfileData(thumbnail_image_width, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "thumbnail_image_height", 0, "thumbnail_image_height".Length, false) == 0)
                    {
                        SetProfileData(thumbnail_image_height, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "company", 0, "company".Length, false) == 0)
                    {
                        // The key is matched against the short prefix "company", while the field
                        // is named company_code. The saved label begins with "company(", so it
                        // matches.
                        SetProfileData(company_code, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "has_web_camera", 0, "has_web_camera".Length, false) == 0)
                    {
                        SetProfileData(has_web_camera, profile_data, min_value, max_value);
                    }
                    else if (string.Compare(target_string, 0, "gcode_flavor", 0, "gcode_flavor".Length, false) == 0)
                    {
                        // This is the last key tested. Any line that reaches the end of the chain
                        // unmatched changes nothing.
                        SetProfileData(gcode_flavor, profile_data, min_value, max_value);
                    }
                }
            }
            finally
            {
                // Closing in finally also covers FormatException and IndexOutOfRangeException
                // thrown by the parsing above. Those exceptions still reach the caller.
                reader.Close();
            }

            // Reached after a full read or after a blank line stopped the loop early. The two
            // cases are not told apart.
            return true;
        }

        /// <summary>
        /// Rewrites the whole file from the current field values, one "label: value" line per
        /// setting. Labels begin with the keys the loader tests, so a saved file loads back. Only
        /// DirectoryNotFoundException and FileNotFoundException are caught and shown. Other IO
        /// errors propagate.
        /// </summary>
        public void SaveMachineProfileToFile(string filePath)
        {
            try
            {
                // Creates the target folder first so that File.CreateText has a directory to write
                // into.
                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }

                // Deleting first means a failure after this point leaves no file rather than the
                // old one.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                StreamWriter writer = File.CreateText(filePath);

                // The key token keeps its trailing colon. The loader's prefix match ignores the
                // colon, and the single space after it makes the value the second token.
                writer.WriteLine("machine_model: {0}", machine_model);
                writer.WriteLine("group_model: {0}", group_model);
                // The "G" format with InvariantCulture always writes '.' as the decimal separator,
                // matching the loader's InvariantCulture parse whatever the user's locale. For
                // example, 0.4 is written as "0.4" and not "0,4".
                writer.WriteLine("machine_width(mm): {0}", machine_width.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_depth(mm): {0}", machine_depth.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_height(mm): {0}", machine_height.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_width_offset(mm): {0}", machine_width_offset.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_depth_offset(mm): {0}", machine_depth_offset.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_shape: {0}", machine_shape.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                // Annotations such as "(0=False,1=True)" contain no spaces, so the label stays a
                // single token and the value remains the second token.
                writer.WriteLine("machine_center_is_zero(0=False,1=True): {0}", machine_center_is_zero.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("machine_max_feedrate_X(mm/s): {0}", machine_max_feedrate_X.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_feedrate_Y(mm/s): {0}", machine_max_feedrate_Y.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_feedrate_Z(mm/s): {0}", machine_max_feedrate_Z.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_feedrate_E(mm/s): {0}", machine_max_feedrate_E.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                // Only the value is written, so on reload this becomes a two-token line and its
                // min and max are set to 0.
                writer.WriteLine("machine_min_feedrate(mm/s): {0}", machine_min_feedrate.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("machine_acceleration(mm/s^2): {0}", machine_acceleration.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("machine_max_acceleration_X(mm/s^2): {0}", machine_max_acceleration_X.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_acceleration_Y(mm/s^2): {0}", machine_max_acceleration_Y.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_acceleration_Z(mm/s^2): {0}", machine_max_acceleration_Z.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_acceleration_E(mm/s^2): {0}", machine_max_acceleration_E.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("machine_max_jerk_XY(mm/s): {0}", machine_max_jerk_XY.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_jerk_Z(mm/s^2): {0}", machine_max_jerk_Z.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("machine_max_jerk_E(mm/s^2): {0}", machine_max_jerk_E.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("has_heated_bed(0=False,1=True): {0}", has_heated_bed.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("auto_center(0=False,1=True): {0}", auto_center.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("extruder_count: {0}", extruder_count.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("cooling_control_enabled(0=False,1=True): {0}", cooling_control_enabled.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("fan_speed_low_limit_value(%): {0}", fan_speed_low_limit_value.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("material_selection_enabled(0=False,1=True): {0}", material_selection_enabled.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                // The index string is written verbatim, for example "0_1". It must contain no
                // space, or reloading it yields extra tokens.
                writer.WriteLine("material_available_index(0=PLA,1=ABS,2=WOOD,3=PETG,4=HIPS,5=FLEXIBLE,6=PVA): {0}", material_available_index);
                // Written verbatim. On reload, the loader splits it on '_' to rebuild
                // available_material_list.
                writer.WriteLine("available_materials: {0}", available_materials);

                writer.WriteLine("raft_base_fan_control_enabled(0=False,1=True): {0}", raft_base_fan_control_enabled.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                // One of three lines written as "value min max". For example, -6 with a range of a
                // and b produces four tokens, so the loader's else branch restores all three
                // values.
                writer.WriteLine("raft_base_retraction_amount(mm): {0} {1} {2}", raft_base_retraction_amount.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture), raft_base_retraction_amount.min.ToString("G", System.Globalization.CultureInfo.InvariantCulture), raft_base_retraction_amount.max.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("raft_base_pathLengthLimit_enabled(0=False,1=True): {0}", raft_base_pathLengthLimit_enabled.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("restrict_frontUpperRegion_enabled(0=False,1=True): {0}", restrict_frontUpperRegion_enabled.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("restrict_rearQuadRegion_enabled(0=False,1=True): {0}", restrict_rearQuadRegion_enabled.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                // The range is written so it is kept on reload. The loader reads these four tokens
                // through its else branch.
                writer.WriteLine("startcode_Z_leveling(mm): {0} {1} {2}", startcode_Z_leveling.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture), startcode_Z_leveling.min.ToString("G", System.Globalization.CultureInfo.InvariantCulture), startcode_Z_leveling.max.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("startcode_Z_offsetFuction_value(mm): {0} {1} {2}", startcode_Z_offsetFuction_value.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture), startcode_Z_offsetFuction_value.min.ToString("G", System.Globalization.CultureInfo.InvariantCulture), startcode_Z_offsetFuction_value.max.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                // This label has no units annotation, but the loader's prefix match only needs the
                // key text.
                writer.WriteLine("default_cam_distance: {0}", default_cam_distance.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteLine("thumbnail_image_width(pixel): {0}", thumbnail_image_width.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("thumbnail_image_height(pixel): {0}", thumbnail_image_height.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                // The numeric code is written, not a name. The loader matches this line by the
                // prefix "company".
                writer.WriteLine("company(0=Cylarel,1=Pelratec,2=AlneTor): {0}", company_code.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine("has_web_camera(0=False,1=True): {0}", has_web_camera.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));
                // The flavor is stored as a number, and the label lists what each code maps to for
                // anyone reading the file.
                writer.WriteLine("gcode_flavor(0=REPRAP,1=ULTIGCODE,2=MAKERBOT,3=BFB,4=MACH3,5=VOLUMATRIC): {0}", gcode_flavor.value.ToString("G", System.Globalization.CultureInfo.InvariantCulture));

                // Closing flushes the buffered lines. Only after this call does the file on disk
                // hold the full profile.
                writer.Close();
            }
            catch (DirectoryNotFoundException ex)
            {
                // Errors are reported only in a dialog. The method has no return value, so callers
                // cannot tell whether the save succeeded.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (FileNotFoundException ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Overwrites value, min and max together. A range stored earlier is lost whenever the file
        /// line omits min and max, because the loader passes 0 for both.
        /// </summary>
        public void SetProfileData(ProfileData data, double value, double min, double max)
        {
            data.value = value;
            data.min = min;
            data.max = max;
        }
    }
}
