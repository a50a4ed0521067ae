/*
 * Selects Linear or Exponential; the default value is Linear.
 */
namespace Low_Level_Training.Lateral_Move_version5
{
    public enum DistanceCalcMode
    {
        Linear,
        Exponential
    }
}
