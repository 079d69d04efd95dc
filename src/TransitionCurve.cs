/*
 * A curve that maps a transition's progress from 0 to 1 onto an eased value.
 */
namespace Briteto
{
    public class TransitionCurve
    {
        public static TransitionCurve GenerateEaseInOutCurve(float tangent)
        {
            return new TransitionCurve();
        }
    }
}
