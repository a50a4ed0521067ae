/*
 * Enum choosing between Linear (0) and Exponential (1); holds no logic.
 */
namespace Experiment_Low_Level_Training
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
