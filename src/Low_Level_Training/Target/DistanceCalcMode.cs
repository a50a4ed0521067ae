/*
 * A two-way setting whose members are Linear and Exponential.
 */
namespace Low_Level_Training.Target
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
