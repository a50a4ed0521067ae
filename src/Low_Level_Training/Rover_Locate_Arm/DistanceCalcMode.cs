/*
 * Enum selecting Linear (0) or Exponential (1).
 */
namespace Low_Level_Training.Rover_Locate_Arm
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
