/*
 * Enum with Linear at 0 and Exponential at 1.
 */
namespace Low_Level_Training.Locate_Arm
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
