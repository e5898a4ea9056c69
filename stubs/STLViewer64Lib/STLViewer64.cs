// Stand-in for the STLViewer64 3D viewer control (a renderer that cannot be had here).
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace STLViewer64Lib
{
    [ProgId("STLViewer64.STLViewer64")]
    public class STLViewer64 : UserControl
    {
        public event ISTLViewer64Events_VolumeSelectedEventHandler VolumeSelected;
        public event ISTLViewer64Events_updateSignalEventHandler updateSignal;
        public event ISTLViewer64Events_ChangeRotateValueEventHandler ChangeRotateValue;
        public event ISTLViewer64Events_SetAllMenuEnabledEventHandler SetAllMenuEnabled;

        public bool LoadModelFile(string path) { throw new NotImplementedException(); }
        public bool CheckExistsObject() { throw new NotImplementedException(); }
        public bool IsPrintable() { throw new NotImplementedException(); }
        public int GetSelectedVolumeIndex() { throw new NotImplementedException(); }
        public double GetScaleX() { throw new NotImplementedException(); }
        public double GetScaleX_mm() { throw new NotImplementedException(); }
        public double GetScaleY_mm() { throw new NotImplementedException(); }
        public double GetScaleZ_mm() { throw new NotImplementedException(); }
        public double GetRotX() { throw new NotImplementedException(); }
        public double GetRotY() { throw new NotImplementedException(); }
        public double GetRotZ() { throw new NotImplementedException(); }
        public void SelectedVolumeScale2(double factor, int axis, bool uniform) { throw new NotImplementedException(); }
        public void SelectedVolumeScale2_mm(double mm, int axis, bool uniform) { throw new NotImplementedException(); }
        public void SelectedVolumeRotate_X(double rad) { throw new NotImplementedException(); }
        public void SelectedVolumeRotate_Y(double rad) { throw new NotImplementedException(); }
        public void SelectedVolumeRotate_Z(double rad) { throw new NotImplementedException(); }
        public void UpdateSelectedVolumeInform_Scale() { throw new NotImplementedException(); }
        public void UpdateSelectedVolumeInform_Rot() { throw new NotImplementedException(); }
        public void SetBedSize(int width, int depth, int height) { throw new NotImplementedException(); }
        public void SetRestrictedAreaProfile(int frontUpper, int rearQuad) { throw new NotImplementedException(); }
        public void SetMachineProfileFromPath(string path) { throw new NotImplementedException(); }
        public void ResetCamera(int distance, int height) { throw new NotImplementedException(); }
        public void SetColorDefaultRGB(int r, int g, int b) { throw new NotImplementedException(); }
        public int SaveModels(string path) { throw new NotImplementedException(); }
        public bool SaveThumbnail(string path) { throw new NotImplementedException(); }
    }
}
