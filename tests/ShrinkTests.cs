using Example;
using UnityEngine;
using Xunit;

// The scenes share the stand-in's static scene, input and random state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ShrinkTests
    {
        [Fact]
        public void ServesStartAtTheirPositionsAndCrossTheNet()
        {
            var scene = new ShrinkScene(new Options(new string[0]));
            foreach (var positive in new[] { true, false })
            {
                float side = positive ? 1f : -1f;
                scene.shooter.ShootShuttle_2d_Fixed(positive);
                var start = scene.shuttle.transform.position;
                Assert.Equal((0f, 1.25f, 4f * side), (start.x, start.y, start.z));
                Assert.True(scene.shuttle.Rigid.velocity.z * side < 0f);
                scene.Fly(500);
                Assert.True(scene.shuttle.LandPosition.z * side < 0f);

                for (int i = 0; i < 50; i++)
                {
                    scene.shooter.ShootShuttle_2d_Random(positive);
                    var position = scene.shuttle.transform.position * side;
                    var velocity = scene.shuttle.Rigid.velocity;
                    Assert.InRange(position.z, 1f, 6f);
                    Assert.InRange(position.y * side, 1f, 1.5f);
                    // The bands of speed and angle follow the distance from the net.
                    float lerp = Mathf.InverseLerp(1f, 6f, position.z);
                    float speed = velocity.magnitude / 5f;
                    float phi = Mathf.Atan2(velocity.y, -velocity.z * side) * Mathf.Rad2Deg;
                    Assert.InRange(speed, Mathf.Lerp(2f, 4f, lerp) - 1e-3f, Mathf.Lerp(3f, 5.5f, lerp) + 1e-3f);
                    Assert.InRange(phi, Mathf.Lerp(45f, 15f, lerp) - 1e-2f, 60f + 1e-2f);
                    Assert.Equal(0f, velocity.x);
                }
            }
        }
    }
}
