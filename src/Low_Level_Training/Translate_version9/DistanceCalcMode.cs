/*
 * Two-value enum, Linear (0) and Exponential (1).
 */
namespace Low_Level_Training.Translate_version9
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
