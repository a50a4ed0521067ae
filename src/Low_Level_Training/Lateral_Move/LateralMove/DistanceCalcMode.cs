/*
 * Two-member enum: Linear is 0 and Exponential is 1.
 */
namespace Low_Level_Training.Lateral_Move.LateralMove
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
