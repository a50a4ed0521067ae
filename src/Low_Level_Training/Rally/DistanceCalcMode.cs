/*
 * Two-member choice: Linear (default) or Exponential.
 */
namespace Low_Level_Training.Rally
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
