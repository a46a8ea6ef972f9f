// Stand-in for the A* pathfinding scan progress value.
namespace Pathfinding
{
    public struct Progress
    {
        public readonly float progress;

        public Progress(float progress)
        {
            this.progress = progress;
        }
    }
}
