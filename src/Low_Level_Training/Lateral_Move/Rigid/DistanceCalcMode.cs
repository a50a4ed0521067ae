/*
 * Mode switch with exactly two values, Linear and Exponential.
 */
namespace Low_Level_Training.Lateral_Move.Rigid
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
