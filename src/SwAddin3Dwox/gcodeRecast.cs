/*
 * Builds text blocks that go in front of an existing G-code file, and start-up command strings.
 * The thumbnail image and the output file's base name are each Base64-encoded and split into
 * numbered comment lines. recastGcodeFor3Dwox writes the image block, then the name block, then
 * the original text into a new file. The temperature and Z-offset methods return command strings
 * chosen from a SliceProfile and hold no state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace SwAddin3Dwox
{
    public class GcodeRecast
    {
        public GcodeRecast()
        {
        }

        /// <summary>
        /// Takes the base name with no directory or extension, encodes it as UTF-8 then Base64, and
        /// returns a leading blank line followed by lines of the form ;FILENAME[k/n] with up to 80
        /// characters each.
        /// </summary>
        public string writeEncodedFilenameText(string filePath)
        {
            string filename = System.IO.Path.GetFileNameWithoutExtension(filePath);

            //base64(file_basename)
            byte[] filenameBytes = System.Text.Encoding.UTF8.GetBytes(filename);
            string b64 = System.Convert.ToBase64String(filenameBytes);

            string return_str = string.Empty;
            int b64Length = b64.Length;
            int remain = b64Length;
            int segmentLength = 80;
            // This is ceiling division. A 170-character string gives (169/80)+1 = 3 lines of 80,
            // 80 and 10 characters, and 160 characters gives 2 full lines. An empty name gives
            // (-1/80)+1 = 1, because integer division truncates toward zero, so one line with an
            // empty payload is still written.
            int lineCount = ((b64Length - 1) / segmentLength) + 1;

            return_str += Environment.NewLine;

            for (int i = 0; i < lineCount; i++)
            {
                // remain counts characters not yet emitted. The segment shrinks to the tail only
                // when fewer than 80 are left, for example 10 on the third pass above.
                if (remain >= segmentLength)
                {
                    remain -= segmentLength;
                }
                else
                {
                    segmentLength = remain;
                }
                // The start index uses the fixed 80, not segmentLength, because that value only
                // shrinks on the last pass.
                string seg = b64.Substring(i * 80, segmentLength);
                return_str += string.Format(";FILENAME[{0}/{1}] {2}", i + 1, lineCount, seg);
                return_str += Environment.NewLine;
            }

            return return_str;
        }

        /// <summary>
        /// Uses the same chunking as the filename block, tagged ;IMAGE. The image is saved back in
        /// its own RawFormat, so the Base64 holds the bytes produced by Save rather than the bytes
        /// read from disk. Loading throws if the file is missing or is not an image.
        /// </summary>
        public string writeEncodedImageText(string filePath)
        {
            //model thumbnail image encode : jpg to base64 text
            // insert to entire gcode text

            byte[] imageBytes;
            using (Image img = Image.FromFile(filePath))
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, img.RawFormat);
                imageBytes = ms.ToArray();
            }
            string b64 = System.Convert.ToBase64String(imageBytes);

            string return_str = string.Empty;
            int b64Length = b64.Length;
            int remain = b64Length;
            int segmentLength = 80;
            int lineCount = ((b64Length - 1) / segmentLength) + 1;

            return_str += Environment.NewLine;

            for (int i = 0; i < lineCount; i++)
            {
                if (remain >= segmentLength)
                {
                    remain -= segmentLength;
                }
                else
                {
                    segmentLength = remain;
                }
                string seg = b64.Substring(i * 80, segmentLength);
                return_str += string.Format(";IMAGE[{0}/{1}] {2}", i + 1, lineCount, seg);
                return_str += Environment.NewLine;
            }

            return return_str;
        }

        /// <summary>
        /// With raft temperature control "1", ABS gets print temperature + 20 capped at 250 (240
        /// becomes 250), and other materials get + 30 with no cap (210 becomes 240). With control
        /// off, the print temperature is used unchanged.
        /// </summary>
        public string writeStartTemperatureCode_M104_M140(SliceProfile sliceProfile)
        {
            string return_str = string.Empty;

            //nozzle warm-up control
            double initNozzleTemp = 0;
            if (sliceProfile.raft_temperature_control.value.ToString() == "1")
            {
                if (sliceProfile.filament_material == "ABS")
                {
                    initNozzleTemp = sliceProfile.print_temperature.value + 20;
                    if (initNozzleTemp > 250)
                    {
                        initNozzleTemp = 250;
                    }
                }
                else
                {
                    initNozzleTemp = sliceProfile.print_temperature.value + 30;
                }
            }
            else
            {
                initNozzleTemp = sliceProfile.print_temperature.value;
            }
            return_str = string.Format("M104 S{0}\t\t;Heat up the nozzle without waiting\n" +
                "M140 S{1}\t\t;Heat up the bed without waiting\n\n", initNozzleTemp, sliceProfile.print_bed_temperature.value);
            return return_str;
        }

        /// <summary>
        /// With control "0", the nozzle wait uses the print temperature capped at 250. Otherwise
        /// M109 is replaced by a comment and only M190 is emitted, so that format string uses only
        /// argument {1}.
        /// </summary>
        public string writeStartTemperatureCode_M109_M190(SliceProfile sliceProfile)
        {
            string return_str = string.Empty;
            double printTemp = sliceProfile.print_temperature.value;
            if (sliceProfile.raft_temperature_control.value.ToString() == "0")
            {
                if (printTemp > 250)
                {
                    printTemp = 250;
                }
                return_str = string.Format("M109 S{0}\t\t;Heat up the nozzle\n" +
                "M190 S{1}\t\t;Heat up the bed\n\n", printTemp, sliceProfile.print_bed_temperature.value);
            }
            else
            {
                return_str = string.Format(";Not applied M109 code by raft-temperature-control function\n" +
                "M190 S{1}\t\t;Heat up the bed\n\n", printTemp, sliceProfile.print_bed_temperature.value);
            }
            return return_str;
        }

        public string writeZoffsetCode(SliceProfile sliceProfile)
        {
            string return_str = string.Empty;

            // ABS always gets the -0.15 Z offset whatever the adhesion type. Other materials skip
            // it only when adhesion equals RAFT.
            if (sliceProfile.filament_material == "ABS")
            {
                if (sliceProfile.platform_adhesion.value == (double)PLATFORM_ADHESION.RAFT)
                {
                    return_str = "M206 X0.0 Y0.0 Z-0.15\t\t;Offset z direction\n\n";
                }
                else
                {
                    return_str = "M206 X0.0 Y0.0 Z-0.15\t\t;Offset z direction\n\n";
                }
            }
            else
            {
                if (sliceProfile.platform_adhesion.value == (double)PLATFORM_ADHESION.RAFT)
                {
                    return_str = ";Not applied Z offset function\n\n";
                }
                else
                {
                    return_str = "M206 X0.0 Y0.0 Z-0.15\t\t;Offset z direction\n\n";
                }
            }
            return return_str;
        }

        /// <summary>
        /// Reads the whole source into memory. The encoded name comes from newGcodeFilepath, so it
        /// matches the output file. The writer creates the output before the image is loaded, so an
        /// image failure leaves that file behind.
        /// </summary>
        public void recastGcodeFor3Dwox(string oldGcodeFilepath, string imageFilePath, string newGcodeFilepath)
        {
            //insert thumbnail image and print name to velvoLin gcode
            using (StreamReader sr = new StreamReader(oldGcodeFilepath))
            {
                string str = sr.ReadToEnd();

                using (StreamWriter sw = new StreamWriter(newGcodeFilepath))
                {
                    String imageGCode = writeEncodedImageText(imageFilePath);
                    String filenameGCode = writeEncodedFilenameText(newGcodeFilepath);
                    String recastedGcode = imageGCode + filenameGCode + str;
                    sw.Write(recastedGcode);

                    sr.Close();
                    sw.Close();
                }
            }
        }
    }
}
