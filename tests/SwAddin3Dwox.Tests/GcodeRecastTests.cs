/*
 * Checks that recasting writes the thumbnail and then the target file name ahead of the untouched
 * G-code. Each is Base64-encoded and spread over numbered comment lines of the form ";TAG[i/n]
 * payload".
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class GcodeRecastTests
    {
        [Fact]
        public void RecastPutsImageAndFileNameLinesBeforeTheGcode()
        {
            string dir = Path.Combine(Path.GetTempPath(), "recast_test");
            Directory.CreateDirectory(dir);
            string oldPath = Path.Combine(dir, "temp.gcode");
            string pngPath = Path.Combine(dir, "thumb.png");
            // The name without its extension is 70 bytes, which is 96 Base64 characters, so it
            // cannot fit on one 80-character line and must take two.
            string newPath = Path.Combine(dir, "a_rather_long_part_name_that_needs_more_than_one_base64_line_of_eighty.gcode");
            File.WriteAllText(oldPath, "G28\nG1 Z0.2\n");
            using (Bitmap bmp = new Bitmap(40, 40))
            {
                bmp.Save(pngPath, ImageFormat.Png);
            }

            new GcodeRecast().recastGcodeFor3Dwox(oldPath, pngPath, newPath);

            // Header lines are split on Environment.NewLine, while the G-code's bare "\n" stays
            // inside one element, so rejoining the tail gives back the original text.
            string[] lines = File.ReadAllText(newPath).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            string[] image = lines.Where(l => l.StartsWith(";IMAGE[")).ToArray();
            string[] name = lines.Where(l => l.StartsWith(";FILENAME[")).ToArray();
            // The payload is everything after the first space, and the chunks join back into a
            // single Base64 string.
            string imageB64 = string.Concat(image.Select(l => l.Substring(l.IndexOf(' ') + 1)));
            Assert.Equal(File.ReadAllBytes(pngPath), Convert.FromBase64String(imageB64));
            Assert.StartsWith(";IMAGE[1/" + image.Length + "] ", image[0]);
            // Every image line but the last carries exactly 80 Base64 characters after its tag.
            Assert.True(image.Take(image.Length - 1).All(l => l.Length == l.IndexOf(' ') + 1 + 80));

            string nameB64 = string.Concat(name.Select(l => l.Substring(l.IndexOf(' ') + 1)));
            Assert.Equal(2, name.Length);
            Assert.Equal(";FILENAME[2/2]", name[1].Substring(0, name[1].IndexOf(' ')));
            Assert.Equal(Path.GetFileNameWithoutExtension(newPath), Encoding.UTF8.GetString(Convert.FromBase64String(nameB64)));

            // The G-code has to start right after the last file-name line.
            int lastName = Array.LastIndexOf(lines, name[1]);
            Assert.True(Array.IndexOf(lines, image[image.Length - 1]) < Array.IndexOf(lines, name[0]));
            Assert.Equal("G28\nG1 Z0.2\n", string.Join(Environment.NewLine, lines.Skip(lastName + 1)));
        }
    }
}
