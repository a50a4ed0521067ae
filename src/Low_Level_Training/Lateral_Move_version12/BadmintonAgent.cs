/*
 * A player that moves sideways. It observes its own and its opponent's positions and the shuttle's
 * position and velocity, and a single continuous action moves it along x within the court's width.
 * SetOpponent supplies the opponent, and the shuttle can be reset above this player's side.
 */
using UnityEngine;
using Unity.MLAgents;
using Unity.MLAgents.Sensors;
using Unity.MLAgents.Actuators;

namespace Low_Level_Training.Lateral_Move_version12
{
    /// <summary>
    /// A player that moves sideways along its baseline to meet the shuttle.
    /// </summary>
    public class BadmintonAgent : Agent
    {
        [SerializeField] private Rigidbody shuttleRigid;
        [SerializeField] private float moveSpeed = 5f;
        [SerializeField] private float courtHalfWidth = 3f;
        [SerializeField] private float shuttleHeight = 4f;

        private Transform opponent;

        public void SetOpponent(Transform opponentTransform)
        {
            opponent = opponentTransform;
        }

        public override void CollectObservations(VectorSensor sensor)
        {
            // Twelve values in order: own position (0-2), opponent's (3-5), shuttle's position
            // (6-8) and velocity (9-11). The opponent must be set before the first observation.
            sensor.AddObservation(transform.position);
            sensor.AddObservation(opponent.position);
            sensor.AddObservation(shuttleRigid.position);
            sensor.AddObservation(shuttleRigid.velocity);
        }

        public override void OnActionReceived(ActionBuffers actions)
        {
            var localPos = transform.localPosition;
            // With moveSpeed 5 and a deltaTime of 0.02 s, an action of 1 moves 0.1. The result is
            // clamped to plus or minus courtHalfWidth (3 by default) in local space, keeping y and
            // z.
            var x = localPos.x + actions.ContinuousActions[0] * moveSpeed * Time.deltaTime;
            transform.localPosition = new Vector3(Mathf.Clamp(x, -courtHalfWidth, courtHalfWidth), localPos.y, localPos.z);
        }

        public override void Heuristic(in ActionBuffers actionsOut)
        {
            var continuousActionsOut = actionsOut.ContinuousActions;
            continuousActionsOut[0] = Input.GetAxis("Horizontal");
        }

        /// <summary>
        /// Stops the shuttle and puts it at a random lateral position above this player's half of
        /// the court.
        /// </summary>
        public void InitializeShuttleWithRandomPosition()
        {
            // Velocity is cleared first, so the shuttle rests at shuttleHeight (4 by default) at
            // this player's world z.
            shuttleRigid.velocity = Vector3.zero;
            shuttleRigid.position = new Vector3(Random.Range(-courtHalfWidth, courtHalfWidth), shuttleHeight, transform.position.z);
        }
    }
}
