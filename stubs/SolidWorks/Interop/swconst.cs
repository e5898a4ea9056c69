// Stand-in for the SolidWorks API's enums (SolidWorks.Interop.swconst) that the add-in names. The
// numeric values are this stand-in's own; flag enums use distinct bits.
namespace SolidWorks.Interop.swconst
{
    public enum swDocumentTypes_e { swDocNONE = 0, swDocPART = 1, swDocASSEMBLY = 2, swDocDRAWING = 3 }

    public enum swDestroyNotifyType_e { swDestroyNotifyDestroy = 0, swDestroyNotifyHidden = 1 }

    public enum swCommandItemType_e { swMenuItem = 1, swToolbarItem = 2 }

    public enum swSaveAsVersion_e { swSaveAsCurrentVersion = 0 }

    /// <summary>
    /// Only the Silent and Copy flags are declared here, while SolidWorks' swSaveAsOptions_e has
    /// many more save options.
    /// </summary>
    public enum swSaveAsOptions_e { swSaveAsOptions_Silent = 1, swSaveAsOptions_Copy = 2 }

    public enum swPropertyManagerPageOptions_e
    {
        swPropertyManagerOptions_OkayButton = 1,
        swPropertyManagerOptions_CancelButton = 2
    }

    public enum swPropertyManagerPageStatus_e { swPropertyManagerPage_Okay = 0, swPropertyManagerPage_UnknownError = 1 }

    public enum swPropertyManagerPageCloseReasons_e
    {
        swPropertyManagerPageClose_Okay = 1,
        swPropertyManagerPageClose_Cancel = 2
    }

    public enum swAddGroupBoxOptions_e { swGroupBoxOptions_Visible = 1, swGroupBoxOptions_Expanded = 2 }

    public enum swAddControlOptions_e
    {
        swControlOptions_Visible = 1,
        swControlOptions_Enabled = 2,
        swControlOptions_SmallGapAbove = 4
    }

    public enum swPropertyManagerPageControlType_e
    {
        swControlType_Label = 1,
        swControlType_Checkbox = 2,
        swControlType_Button = 3,
        swControlType_Option = 4,
        swControlType_Numberbox = 6,
        swControlType_Combobox = 7,
        swControlType_WindowFromHandle = 16
    }

    public enum swPropertyManagerPageControlLeftAlign_e
    {
        swControlAlign_LeftEdge = 1,
        swControlAlign_Indent = 2,
        swControlAlign_DoubleIndent = 3
    }

    public enum swNumberboxUnitType_e
    {
        swNumberBox_UnitlessInteger = 0,
        swNumberBox_Length = 2,
        swNumberBox_Angle = 3
    }

    public enum swPropMgrPageNumberBoxStyle_e { swPropMgrPageNumberBoxStyle_Thumbwheel = 8 }
}

namespace SolidWorks.Interop.swconst
{
    public enum swBlockingStates_e { swNoBlock = 0, swFullBlock = 1, swModifyBlock = 2 }
}
