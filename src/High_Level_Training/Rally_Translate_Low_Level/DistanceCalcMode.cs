/*
 * A plain two-value choice: Linear, then Exponential, defaulting to Linear.
 */
namespace High_Level_Training.Rally_Translate_Low_Level
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
