// Stand-in for the SolidWorks API's command types (SolidWorks.Interop.sldworks), which cannot be had
// here: plain interfaces with the members the add-in calls.
namespace SolidWorks.Interop.sldworks
{
    public interface CommandManager : ICommandManager
    {
    }

    public interface CommandGroup
    {
        int AddCommandItem2(string Name, int Position, string HintString, string ToolTip, int ImageListIndex, string CallbackFunction, string EnableMethod, int UserID, int MenuTBOption);
        bool HasToolbar { get; set; }
        bool HasMenu { get; set; }
        bool Activate();
    }

    public interface CommandTab
    {
    }
}
