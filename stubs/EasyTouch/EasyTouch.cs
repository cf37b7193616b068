// Stand-in for the EasyTouch plug-in: its 19 static gesture events, raised for one finger by the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

#pragma warning disable CS0067 // one finger never raises the swipe, twist, pinch, double and long tap events

// As the plug-in, it reports touches only while an EasyTouch component is active and enabled (the
// game switches its object on when a battle is ready); RaiseDown/RaiseMove/RaiseUp are the host's finger.
public class EasyTouch : MonoBehaviour
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void LongTapStartHandler(Gesture gesture);
    public delegate void LongTapHandler(Gesture gesture);
    public delegate void LongTapEndHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void TwistHandler(Gesture gesture);
    public delegate void TwistEndHandler(Gesture gesture);
    public delegate void PinchHandler(Gesture gesture);
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DoubleTapHandler On_DoubleTap;
    public static event LongTapStartHandler On_LongTapStart;
    public static event LongTapHandler On_LongTap;
    public static event LongTapEndHandler On_LongTapEnd;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event TwistHandler On_Twist;
    public static event TwistEndHandler On_TwistEnd;
    public static event PinchHandler On_Pinch;
    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;

    private static readonly List<EasyTouch> live = new List<EasyTouch>();   // active and enabled EasyTouch components
    private static bool down;             // a finger is on the screen
    private static bool moved;            // it has moved since it went down
    private static Vector2 start, last;

    void OnEnable() { live.Add(this); }
    void OnDisable() { live.Remove(this); }

    static bool Listening(string what)
    {
        live.RemoveAll(e => e == null);   // gone with an engine reset, never disabled
        if (live.Count > 0) return true;
        Debug.Log("EasyTouch: " + what + " ignored (no active EasyTouch)");
        return false;
    }

    static Gesture Make(Vector2 pos)
    {
        return new Gesture { position = pos, startPosition = start, deltaPosition = new Vector2(pos.x - last.x, pos.y - last.y), touchCount = 1 };
    }

    // Scripts that an engine reset forgot (destroyed without OnDisable) no longer listen, as in Unity.
    static void Send(Delegate handlers, Gesture g)
    {
        if (handlers == null) return;
        foreach (Delegate d in handlers.GetInvocationList())
        {
            if (d.Target is Object o && o == null) continue;
            try { d.DynamicInvoke(g); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    // A finger goes down: On_TouchStart, then On_TouchDown.
    public static void RaiseDown(Vector2 screenPos)
    {
        if (!Listening("touch")) return;
        down = true;
        moved = false;
        start = last = screenPos;
        Send(On_TouchStart, Make(screenPos));
        Send(On_TouchDown, Make(screenPos));
    }

    // The finger moves: On_TouchDown with the move since the last point, On_DragStart on the first move, then On_Drag.
    public static void RaiseMove(Vector2 screenPos)
    {
        if (!Listening("move")) return;
        if (!down) { RaiseDown(screenPos); return; }
        Gesture g = Make(screenPos);
        last = screenPos;
        Send(On_TouchDown, g);
        if (!moved)
        {
            moved = true;
            Send(On_DragStart, g);
        }
        Send(On_Drag, g);
    }

    // The finger lifts: On_TouchUp, then On_DragEnd if it moved, else On_SimpleTap.
    public static void RaiseUp()
    {
        if (!down) return;
        down = false;
        if (!Listening("up")) return;
        Gesture g = Make(last);
        Send(On_TouchUp, g);
        if (moved) Send(On_DragEnd, g);
        else Send(On_SimpleTap, g);
    }
}
