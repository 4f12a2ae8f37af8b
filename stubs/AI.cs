// Stand-in for Unity's navigation (UnityEngine.AI): the NavMesh is flat open ground at y = 0 and
// an agent walks straight to its destination. Not Unity: a plain stand-in.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool updateRotation = true;

        public Vector3 destination { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // Walks toward the destination unless stopped or already within stoppingDistance.
        internal void Move(float deltaTime)
        {
            var offset = destination - transform.position;
            velocity = isStopped || offset.magnitude <= stoppingDistance ? Vector3.zero : offset.normalized * speed;
            transform.position += velocity * Math.Min(deltaTime, offset.magnitude / speed);
            if (updateRotation && velocity != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(velocity, Vector3.up);
            }
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        // The nearest ground point, found when the ground is within maxDistance.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }
}
