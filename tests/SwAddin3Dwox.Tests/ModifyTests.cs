/*
 * Checks that the easy and advanced page controls and the STL viewer stay in step when any of them
 * changes. Sizes are in metres on the page and in millimetres in the viewer; the tests also cover
 * how viewer rotation steps are counted and wrapped, and the bed-size check.
 */
using System;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class ModifyTests
    {
        [Fact]
        public void PageAndViewerFollowEachOther()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("modify"))
                {
                    // On the 20 mm cube, 150% gives a viewer scale of 1.5 and a size of 30 mm,
                    // which the page shows as 0.03.
                    s.Page.SetNumber(PrintPMP.scaleValueID, 150);
                    Assert.Equal(1.5, s.Viewer.GetScaleX(), 6);
                    Assert.Equal(0.03, s.Addin.Pmp.a_sizeXValue.Value, 6);
                    Assert.Equal(150, s.Addin.Pmp.a_scaleValue.Value, 6);

                    // With uniform scaling on, setting Y to 45 mm rescales every axis to 45 mm.
                    s.Page.SetNumber(PrintPMP.a_sizeYValueID, 0.045);
                    Assert.Equal(45, s.Viewer.GetScaleX_mm(), 3);
                    Assert.Equal(45, s.Viewer.GetScaleZ_mm(), 3);
                    Assert.Equal(0.045, s.Addin.Pmp.sizeZValue.Value, 6);

                    // Unchecking uniform on the easy page also unchecks it on the advanced page.
                    s.Page.SetCheckbox(PrintPMP.uniformChkID, false);
                    Assert.False(s.Addin.Pmp.a_uniformChk.Checked);
                    // With uniform off, only X moves to 60 mm and Y stays at 45.
                    s.Page.SetNumber(PrintPMP.sizeXValueID, 0.06);
                    Assert.Equal(60, s.Viewer.GetScaleX_mm(), 3);
                    Assert.Equal(45, s.Viewer.GetScaleY_mm(), 3);

                    // Turning by a quarter turn about Z swaps the footprint, so the X extent
                    // becomes the old Y extent of 45 mm.
                    s.Page.SetNumber(PrintPMP.a_rotationZValueID, Math.PI / 2);
                    Assert.Equal(Math.PI / 2, s.Viewer.GetRotZ(), 6);
                    Assert.Equal(45, s.Viewer.GetScaleX_mm(), 3);
                    Assert.Equal(Math.PI / 2, s.Addin.Pmp.rotationZValue.Value, 6);
                }
            });
        }

        [Fact]
        public void ViewerRotateStepsCountOnlyForAxisOneAndWrap()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("rotate"))
                {
                    STLViewer viewer = s.Addin.stlViewer;
                    // An axis component of exactly 1 selects that axis.
                    viewer.ChangeRotateValue(Math.PI / 2, 1, 0, 0);
                    Assert.Equal(Math.PI / 2, s.Viewer.GetRotX(), 6);
                    Assert.Equal(Math.PI / 2, s.Addin.Pmp.a_rotationXValue.Value, 6);

                    // The 0.5 on X does not count, so only Y turns.
                    viewer.ChangeRotateValue(Math.PI / 2, 0.5, 1, 0);
                    Assert.Equal(Math.PI / 2, s.Viewer.GetRotX(), 6);
                    Assert.Equal(Math.PI / 2, s.Viewer.GetRotY(), 6);

                    // A zero angle leaves every axis as it was.
                    viewer.ChangeRotateValue(0, 1, 1, 1);
                    Assert.Equal(Math.PI / 2, s.Viewer.GetRotX(), 6);

                    // A full turn wraps back to the same angle, and the negative half turn on Z
                    // lands on π.
                    viewer.ChangeRotateValue(2 * Math.PI, 1, 0, 0);
                    Assert.Equal(Math.PI / 2, s.Viewer.GetRotX(), 6);
                    viewer.ChangeRotateValue(-Math.PI, 0, 0, 1);
                    Assert.Equal(Math.PI, s.Viewer.GetRotZ(), 6);
                }
            });
        }

        [Fact]
        public void ModelPastTheBedIsRefused()
        {
            Ui.Run(() =>
            {
                using (Session s = new Session().StartPrint3D("toolarge"))
                using (Dialogs d = new Dialogs())
                {
                    // At 2000% the 20 mm cube becomes 400 mm and no longer fits the bed.
                    s.Page.SetNumber(PrintPMP.scaleValueID, 2000);
                    Assert.False(s.Viewer.IsPrintable());
                    s.Page.PressButton(PrintPMP.previewButtonID);
                    s.Page.PressButton(PrintPMP.a_printButtonID);
                    // Preview and print each refuse with the same warning and go no further.
                    Assert.Equal(new[] { "Warning: The object is out of printable range.", "Warning: The object is out of printable range." }, d.Messages);
                }
            });
        }
    }
}
