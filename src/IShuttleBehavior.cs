/*
 * Contract for a shuttle: speed from elapsed time and initial speed, launching with a start
 * velocity, reset, flight flags, landing point and Rigidbody.
 */
using UnityEngine;

public interface IShuttleBehavior
{
    float GetSpeed(float t, float initialSpeed);
    void ShootOnStart(Vector3 startVelocity);
    void Initialize();

    float FlyTime { get; set; }
    float InitialSpeed { get; set; }
    bool ReachOpponentCourt { get; set; }
    bool PassNet { get; set; }

    Vector3 LandPosition { get; }
    Rigidbody Rigid { get; }
}
