// Stand-in for the A* pathfinding destination component: only holds the target AIPath walks to.
using UnityEngine;

namespace Pathfinding
{
    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }
}
