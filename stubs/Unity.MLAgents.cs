// Stand-in for ML-Agents: only the members that src/ and the host (example/) use. Not ML-Agents'
// code. The host's policy stands in for the trainer or a trained model.
using System;
using System.Collections.Generic;
using UnityEngine;
using Unity.MLAgents.Actuators;
using Unity.MLAgents.Sensors;

namespace Unity.MLAgents
{
    public abstract class Agent : MonoBehaviour
    {
        float cumulativeReward;
        bool initialized;
        bool episodeBegun;

        // The number of continuous actions, as Behavior Parameters set it in Unity.
        public int continuousActionCount = 1;
        // Takes the observations and gives the actions; without it, Heuristic acts.
        public Func<float[], float[]> policy;
        public int CompletedEpisodes { get; private set; }
        public int StepCount { get; private set; }
        // The cumulative reward of the episode that ended last, for the host to report.
        public float LastEpisodeReward { get; private set; }

        public virtual void Initialize()
        {
        }

        public virtual void OnEpisodeBegin()
        {
        }

        public virtual void CollectObservations(VectorSensor sensor)
        {
        }

        public virtual void OnActionReceived(ActionBuffers actions)
        {
        }

        public virtual void Heuristic(in ActionBuffers actionsOut)
        {
        }

        protected virtual void OnEnable()
        {
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
        }

        public void AddReward(float increment) => cumulativeReward += increment;

        public float GetCumulativeReward() => cumulativeReward;

        /// <summary>
        /// Clears the reward and begins the next episode at once.
        /// </summary>
        public void EndEpisode()
        {
            LastEpisodeReward = cumulativeReward;
            cumulativeReward = 0f;
            CompletedEpisodes++;
            StepCount = 0;
            OnEpisodeBegin();
        }

        /// <summary>
        /// One decision step, which the host runs: observe, decide and act.
        /// </summary>
        public float[] Step()
        {
            if (!episodeBegun)
            {
                episodeBegun = true;
                OnEpisodeBegin();
            }
            var sensor = new VectorSensor();
            CollectObservations(sensor);
            var observations = sensor.observations.ToArray();
            var actions = new ActionBuffers(new float[continuousActionCount]);
            if (policy != null)
            {
                policy(observations).CopyTo(actions.ContinuousActions.Array, 0);
            }
            else
            {
                Heuristic(in actions);
            }
            OnActionReceived(actions);
            StepCount++;
            return observations;
        }
    }
}

namespace Unity.MLAgents.Sensors
{
    public class VectorSensor
    {
        public readonly List<float> observations = new List<float>();

        public void AddObservation(float observation) => observations.Add(observation);

        public void AddObservation(Vector3 observation) => observations.AddRange(new[] { observation.x, observation.y, observation.z });

        public void AddObservation(Quaternion observation) => observations.AddRange(new[] { observation.x, observation.y, observation.z, observation.w });
    }
}

namespace Unity.MLAgents.Actuators
{
    public struct ActionSegment<T>
    {
        public T[] Array { get; }

        public ActionSegment(T[] array)
        {
            Array = array;
        }

        public T this[int index]
        {
            get => Array[index];
            set => Array[index] = value;
        }
    }

    public struct ActionBuffers
    {
        public ActionSegment<float> ContinuousActions { get; }

        public ActionBuffers(float[] continuousActions)
        {
            ContinuousActions = new ActionSegment<float>(continuousActions);
        }
    }
}
