// Stand-in for the EasyTouch plug-in's Gesture: the finger data passed to every EasyTouch event.
using UnityEngine;

public class Gesture
{
    public Vector2 position;        // where the finger is now, in screen pixels
    public Vector2 startPosition;   // where it went down
    public Vector2 deltaPosition;   // move since the last event
    public int touchCount;
}
