/*
 * Single-method contract that launches a shuttle through its IShuttleBehavior.
 */
using UnityEngine;

public interface IShuttleLauncher
{
    void ShootShuttle(IShuttleBehavior shuttleBehavior);
}
