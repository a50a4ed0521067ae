/*
 * Enum of two values: Linear is 0 and Exponential is 1.
 */
namespace Low_Level_Training.To_Court_Wrist
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
