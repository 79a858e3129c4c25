// Stand-in for DevExpress XtraBars docking (not available here): the docking styles a dock panel can take.
namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }
}
