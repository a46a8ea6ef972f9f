// Stand-in for the A* pathfinding agent: walks straight at its destination setter's target on the ground plane
// and, as an agent that reaches the end of its path, stops a small distance short of it.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1f;
        private const float EndReachedDistance = 1f;

        private void Update()
        {
            AIDestinationSetter setter = GetComponent<AIDestinationSetter>();
            if (!enabled || setter == null || !setter.enabled || setter.target == null)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 goal = setter.target.position;
            goal.y = position.y;
            if (Vector3.Distance(position, goal) > 1e-5f)
            {
                transform.rotation = Quaternion.LookRotation(goal - position);
            }
            float step = System.Math.Min(maxSpeed * Time.deltaTime, Vector3.Distance(position, goal) - EndReachedDistance);
            transform.position = Vector3.MoveTowards(position, goal, Mathf.Max(0, step));
        }
    }
}
