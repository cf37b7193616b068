/*
 * A base component that connects a behaviour to EasyTouch's static gesture events. Enabling it
 * subscribes one virtual handler per event, and disabling or destroying it removes them again.
 * Every handler is empty, so a subclass reacts to a gesture by overriding only the handlers it
 * needs. The static IsTouching helper classifies a raw Unity Touch by its phase. Because the
 * events are static, a subscribed component keeps receiving gestures until UnsubscribeEvent runs.
 */
using UnityEngine;

public class GameTouch : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Returns true while a finger is on the screen, in the Began, Moved and Stationary phases.
    /// Ended and Canceled, the other phases of a Unity touch, give false.
    /// </summary>
    public static bool IsTouching(Touch touch) {
        if(touch.phase == TouchPhase.Began ||
           touch.phase == TouchPhase.Moved ||
           touch.phase == TouchPhase.Stationary) {
            return true;
        }
        return false;   
    }

    #region EasyTouchControls event handler functions
    /// <summary>
    /// Each delegate is bound to a virtual method, so an event calls the subclass override when
    /// there is one. A subclass that overrides OnEnable must call base.OnEnable, or no gesture
    /// reaches it.
    /// </summary>
    public virtual void OnEnable(){
		// Subscribe at events
		EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(On_TouchStart);
		EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(On_TouchDown);
		EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(On_TouchUp);
		EasyTouch.On_SimpleTap += new EasyTouch.SimpleTapHandler(On_SimpleTap);
		
		EasyTouch.On_Drag += new EasyTouch.DragHandler(On_Drag);
		EasyTouch.On_DragStart += new EasyTouch.DragStartHandler(On_DragStart);
		EasyTouch.On_DragEnd += new EasyTouch.DragEndHandler(On_DragEnd);

		EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler(On_SwipeStart);
		EasyTouch.On_Swipe += new EasyTouch.SwipeHandler(On_Swipe);
		EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(On_SwipeEnd);

		EasyTouch.On_Twist += new EasyTouch.TwistHandler(On_Twist);
		EasyTouch.On_TwistEnd += new EasyTouch.TwistEndHandler(On_TwistEnd);

		EasyTouch.On_Pinch += new EasyTouch.PinchHandler(On_Pinch);
		EasyTouch.On_PinchIn += new EasyTouch.PinchInHandler(On_PinchIn);
		EasyTouch.On_PinchOut += new EasyTouch.PinchOutHandler(On_PinchOut);

		EasyTouch.On_DoubleTap += new EasyTouch.DoubleTapHandler(On_DoubleTap);
		
		EasyTouch.On_LongTapStart += new EasyTouch.LongTapStartHandler(On_LongTapStart);
		EasyTouch.On_LongTap += new EasyTouch.LongTapHandler(On_LongTap);
		EasyTouch.On_LongTapEnd += new EasyTouch.LongTapEndHandler(On_LongTapEnd);
	}
	
	/// <summary>
	/// Removes the same handlers using fresh delegate instances. This works because delegates
	/// compare equal when they share the same target and method. Removing a delegate that is not
	/// subscribed does nothing, so calling this twice, as OnDisable followed by OnDestroy does, has
	/// no further effect.
	/// </summary>
	public virtual void UnsubscribeEvent(){
		EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(On_TouchStart);
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(On_TouchDown);
		EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(On_TouchUp);
		EasyTouch.On_SimpleTap -= new EasyTouch.SimpleTapHandler(On_SimpleTap);
		
		EasyTouch.On_Drag -= new EasyTouch.DragHandler(On_Drag);
		EasyTouch.On_DragStart -= new EasyTouch.DragStartHandler(On_DragStart);
		EasyTouch.On_DragEnd -= new EasyTouch.DragEndHandler(On_DragEnd);
		
		EasyTouch.On_SwipeStart -= new EasyTouch.SwipeStartHandler(On_SwipeStart);
		EasyTouch.On_Swipe -= new EasyTouch.SwipeHandler(On_Swipe);
		EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(On_SwipeEnd);
		
		EasyTouch.On_Twist -= new EasyTouch.TwistHandler(On_Twist);
		EasyTouch.On_TwistEnd -= new EasyTouch.TwistEndHandler(On_TwistEnd);
		
		EasyTouch.On_Pinch -= new EasyTouch.PinchHandler(On_Pinch);
		EasyTouch.On_PinchIn -= new EasyTouch.PinchInHandler(On_PinchIn);
		EasyTouch.On_PinchOut -= new EasyTouch.PinchOutHandler(On_PinchOut);
		
		EasyTouch.On_DoubleTap -= new EasyTouch.DoubleTapHandler(On_DoubleTap);
		
		EasyTouch.On_LongTapStart -= new EasyTouch.LongTapStartHandler(On_LongTapStart);
		EasyTouch.On_LongTap -= new EasyTouch.LongTapHandler(On_LongTap);
		EasyTouch.On_LongTapEnd -= new EasyTouch.LongTapEndHandler(On_LongTapEnd);


	}

	/// <summary>
	/// Unity calls OnDisable before OnDestroy when an enabled component is destroyed, so the
	/// handlers are normally gone already when OnDestroy runs the unsubscribe again.
	/// </summary>
	public virtual void OnDisable(){
		UnsubscribeEvent();
	}
	
	public virtual void OnDestroy(){
		UnsubscribeEvent();
	}
	
	/// <summary>
	/// The default handlers do nothing. An override receives the EasyTouch Gesture for its event
	/// and does not need to call the base version.
	/// </summary>
	public virtual void On_SimpleTap(Gesture gesture){
	}
	
	public virtual void On_DragStart(Gesture gesture){
	}
	
	public virtual void On_Drag(Gesture gesture){
	}
	
	public virtual void On_DragEnd(Gesture gesture){
	}
	
	// Touch
	public virtual void On_TouchStart(Gesture gesture){}
	public virtual void On_TouchDown(Gesture gesture){}
	public virtual void On_TouchUp(Gesture gesture){}
	
	// Swipe
	public  virtual void On_Swipe(Gesture gesture){}
	public virtual void On_SwipeStart(Gesture gesture){}
	
	// Twist
	public virtual void On_Twist(Gesture gesture){}
	public virtual void On_TwistEnd(Gesture gesture){}
	
	public virtual void On_SwipeEnd(Gesture gesture){}
	
	public virtual void On_PinchIn(Gesture gesture){}
	public virtual void On_Pinch(Gesture gesture){}
	public virtual void On_PinchOut(Gesture gesture){}
	
	public virtual void On_DoubleTap(Gesture gesture){}
	
	public virtual void On_LongTapStart(Gesture gesture){}
	public virtual void On_LongTap(Gesture gesture){}
	public virtual void On_LongTapEnd(Gesture gesture){}
	#endregion
}
