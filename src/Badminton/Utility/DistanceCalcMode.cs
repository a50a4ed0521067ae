/*
 * Two-option setting with Linear as 0 and Exponential as 1.
 */
namespace Badminton.Utility
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
