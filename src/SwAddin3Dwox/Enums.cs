/*
 * Defines the add-in's print-setting choices as enums with implicit values starting at zero in
 * declaration order, so reordering members changes their integers.
 */
namespace SwAddin3Dwox
{
    public enum EASY_MODE
    {
        FINE,
        NORMAL,
        FAST
    }
    public enum INFILL_PATTERN
    {
        AUTOMATIC,
        GRID,
        LINE,
        CONCENTRIC,
        CRYSTAL_1,
        CRYSTAL_2
    }
    public enum MATERIAL
    {
        PLA,
        ABS
    }
    public enum MODE
    {
        EASY,
        ADVANCED
    }
    public enum PLATFORM_ADHESION
    {
        NONE,
        BRIM,
        RAFT
    }
    public enum SUPPORT_GENERATION_TYPE
    {
        NONE,
        TOUCHING_BUILDPLATE,
        EVERYWHERE
    }
}
