/*
 * Enum holding two modes, Linear (0) and Exponential (1).
 */
namespace Low_Level_Training.All_In_One
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
