// Stand-in for the Simple Waypoint System (SWS): a mover along a path keeps its moving, paused and
// reversed state; the path itself is scene art that the stand-in does not have.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool reverse;
        public bool moving { get; private set; }
        public bool paused { get; private set; }

        public void StartMove() { moving = true; paused = false; }
        public void Pause() { paused = true; }
        public void Resume() { paused = false; }
    }
}
