/*
 * Two named modes, Linear and Exponential, numbered 0 and 1.
 */
namespace High_Level_Training.Rally_HRL_version1
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
