// Stand-in for the SolidWorks API's PropertyManager page types (SolidWorks.Interop.sldworks), which
// cannot be had here: plain interfaces with the members the add-in calls.
namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPage2
    {
        PropertyManagerPageTab AddTab(int ID, string Caption, string Bitmap, int Options);
        void SetTitleBitmap2(string FilePathName);
        void Show();
        void Close(bool Okay);
    }

    public interface PropertyManagerPageTab
    {
        object AddGroupBox(int ID, string Caption, int Options);
        bool Activate();
    }

    public interface IPropertyManagerPageGroup
    {
        object AddControl(int ID, short ControlType, string Caption, short LeftAlign, int Options, string Tip);
        object AddControl2(int ID, short ControlType, string Caption, short LeftAlign, int Options, string Tip);
    }

    public interface IPropertyManagerPageControl
    {
        bool SetPictureLabelByName(string ColorBitmap, string MaskBitmap);
    }

    public interface IPropertyManagerPageLabel
    {
    }

    public interface IPropertyManagerPageButton
    {
    }
}
