/*
 * Linear and Exponential, the only two values, numbered 0 and 1.
 */
namespace Low_Level_Training.Rally_Translate
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
