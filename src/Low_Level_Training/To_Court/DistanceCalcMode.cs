/*
 * Two options, Linear then Exponential, with Linear as default.
 */
namespace Low_Level_Training.To_Court
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
