/*
 * Names two modes, Linear and Exponential; no other logic here.
 */
namespace Low_Level_Training.Net
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
