/*
 * Linear or Exponential; an unset field of this type reads Linear.
 */
namespace Low_Level_Training.Hit_Forward
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
