// Stand-in for the A* pathfinding graph holder: no graph, a scan that only reports rising progress.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    private void Awake()
    {
        active = this;
    }

    // The caller takes one value a frame; the last two are above 0.94.
    public IEnumerable<Progress> ScanAsync()
    {
        float[] steps = { 0.2f, 0.4f, 0.6f, 0.8f, 0.95f, 1f };
        foreach (float step in steps)
        {
            yield return new Progress(step);
        }
    }
}
