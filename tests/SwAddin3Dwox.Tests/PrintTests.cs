/*
 * Exercises sending G-code to printers whose state is read from a status.ini in each printer's
 * folder under the add-in path. The tests cover password confirmation, printer and cartridge
 * checks, material matching, and the filament gauge. WithStatus rewrites one key for the length of
 * a body and restores the file even if an assertion fails.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Runs body with the stand-in printer's status.ini changed as given, then puts it back.
        /// </summary>
        static void WithStatus(Session s, string printerId, string key, string value, Action body)
        {
            string path = Path.Combine(s.Addin.currentPath, "printer", printerId, "status.ini");
            string original = File.ReadAllText(path);
            // Blank lines and any earlier line for the key are dropped, and the key is appended as
            // "key value".
            File.WriteAllLines(path, original.Split('\n').Where(l => l != "" && !l.StartsWith(key + " ")).Concat(new[] { key + " " + value }));
            try { body(); }
            finally { File.WriteAllText(path, original); }
        }

        /// <summary>
        /// Fills every text box of the dialog with the password and then clicks its accept button.
        /// </summary>
        static void Confirm(PrintConfirm confirm, string password)
        {
            foreach (TextBox box in confirm.Controls.OfType<TextBox>())
                box.Text = password;
            ((Button)confirm.AcceptButton).PerformClick();
        }

        [Fact]
        public void PrintSendsTheGcodeToThePrinter()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("printed"))
                using (Dialogs d = new Dialogs().On<PrintConfirm>(c => Confirm(c, "")))
                {
                    // The USB printer's folder receives the G-code under the part's name.
                    string sent = Path.Combine(s.Addin.currentPath, "printer", "USB0001", "printed.gcode");
                    File.Delete(sent);
                    s.Page.PressButton(PrintPMP.printButtonID);
                    Assert.Equal(new[] { "Information: The file has been sent to the printer." }, d.Messages);
                    // What is sent must match the G-code sliced into the temp folder byte for
                    // byte.
                    Assert.Equal(File.ReadAllText(Path.Combine(Path.GetTempPath(), "printed.gcode")), File.ReadAllText(sent));
                }
            });
        }

        [Fact]
        public void SecurityPrinterTakesOnlyItsPassword()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("secured"))
                using (Dialogs d = new Dialogs())
                {
                    string sent = Path.Combine(s.Addin.currentPath, "printer", "127.0.0.1", "secured.gcode");
                    File.Delete(sent);
                    // Choosing on the advanced combo also moves the easy page's printer selection.
                    s.Page.SelectComboItem(PrintPMP.a_printerValueID, 1);
                    Assert.Equal(1, s.Addin.Pmp.printerValue.CurrentSelection);
                    s.Page.SelectComboItem(PrintPMP.materialValueID, 1);
                    // A wrong password records a warning and leaves the dialog open with no
                    // result, so the handler can retry with the right one.
                    d.On<PrintConfirm>(c => { Confirm(c, "999"); Assert.Equal(DialogResult.None, c.DialogResult); Confirm(c, "1234"); });
                    s.Page.PressButton(PrintPMP.printButtonID);
                    Assert.Equal(new[] { "Warning: The password is not correct.", "Information: The file has been sent to the printer." }, d.Messages);
                    Assert.True(File.Exists(sent));

                    // With an empty security value the send fails and exactly one message, an
                    // error, is recorded.
                    WithStatus(s, "127.0.0.1", "security", "", () =>
                    {
                        d.Messages.Clear();
                        Assert.False(s.Handler.GoPrint(false));
                        Assert.StartsWith("Error: ", d.Messages.Single());
                    });
                }
            });
        }

        [Fact]
        public void ChecksStopThePrintAndOkKeepsThePageOpen()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("checked"))
                using (Dialogs d = new Dialogs())
                {
                    PrinterInfo info = s.Addin.Pmp.prtInfo;
                    // Status 1 fails the printer check with the cartridge warning, and status 5
                    // fails OK with the "already in use" warning.
                    WithStatus(s, "USB0001", "status", "1", () => Assert.False(info.checkPrinter("USB", "USB0001")));
                    WithStatus(s, "USB0001", "status", "5", () => Assert.False(s.Page.PressOK()));
                    // A refused OK keeps the page open, and the restored status passes again.
                    Assert.NotNull(s.Page);
                    Assert.True(info.checkPrinter("USB", "USB0001"));
                    Assert.Equal(new[] { "Warning: The cartridge cannot be detected.\nAfter cartridge is removed, load cartridge again.", "Warning: Selected printer is already in use." }, d.Messages);

                    // ABS on the easy page does not match the printer's PLA cartridge; the
                    // advanced tab still has PLA, so it passes there.
                    s.Page.SelectComboItem(PrintPMP.materialValueID, 1);
                    Assert.False(info.checkMaterial());
                    s.Page.ClickTab(PrintPMP.advancedModeTabID);
                    Assert.True(info.checkMaterial());
                    s.Addin.machineProfile.available_material_list.Add("FLEXIBLE");
                    s.Addin.Pmp.UpdateMaterialValueItems();
                    s.Addin.Pmp.a_materialValue.CurrentSelection = 2;
                    // A printer reporting "FLEX" is accepted for the list's "FLEXIBLE" at advanced
                    // index 2.
                    WithStatus(s, "USB0001", "material", "FLEX", () => Assert.True(info.checkMaterial()));
                }
            });
        }

        [Fact]
        public void GaugeShowsTheCartridgeInTenths()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("gauge"))
                {
                    PrinterInfo info = s.Addin.Pmp.a_prtInfo;
                    // Counts how many of the ten segments "fila0" to "fila9" have the lit colour.
                    Func<int> lit = () => Enumerable.Range(0, 10).Count(i => info.Controls.Find("fila" + i, true)[0].BackColor == Color.FromArgb(255, 30, 144, 255));
                    // 700 of 1000 is 7 tenths: 7 segments.
                    Assert.Equal(7, lit());
                    Assert.Equal("PLA", info.Controls.Find("material", true)[0].Text);
                    // Reselecting the printer rereads its status: 320 of 1000 lights 3 segments,
                    // and a length of 0 lights none.
                    WithStatus(s, "USB0001", "remains", "320", () => { s.Page.SelectComboItem(PrintPMP.printerValueID, 0); Assert.Equal(3, lit()); });
                    WithStatus(s, "USB0001", "length", "0", () => { s.Page.SelectComboItem(PrintPMP.printerValueID, 0); Assert.Equal(0, lit()); });
                }
            });
        }
    }
}
