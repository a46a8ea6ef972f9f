// Stand-in for the DOTween tweening library: the option enums the scripts pass (accepted, not acted on).
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast
    }

    public enum AxisConstraint
    {
        None
    }
}
