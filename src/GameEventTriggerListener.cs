/*
 * Routes pointer events on a GameObject to handler delegates that callers assign. Get attaches the
 * listener if the object lacks one, callers set the delegate fields, and each pointer override
 * logs the event name and invokes the matching delegate if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 

public class GameEventTriggerListener : GameEventTrigger
{
    public delegate void VoidDelegate(PointerEventData eventData); // 声明

    public VoidDelegate onClick; // 声明一个公有的委托
    public VoidDelegate onPressed;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public VoidDelegate onDrag;

    private bool _pressed;
    private PointerEventData _heldEventData;

    /// <summary>
    /// Reuses an existing listener before adding one, so repeated calls on the same object share
    /// one set of delegates; assigning a field with = replaces any handler set earlier.
    /// </summary>
    public static GameEventTriggerListener Get(GameObject go)
    {
        GameEventTriggerListener listener = go.GetComponent<GameEventTriggerListener>();
        if (listener == null) listener = go.AddComponent<GameEventTriggerListener>();
        return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick");
        // Delegates start null, and invoking a null delegate would throw, so unassigned events are
        // only logged.
        if (onClick != null)
        {
            onClick(eventData);
        }
    }


    public override void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("OnPointerDown");
        if (onDown != null)
        {
            onDown(eventData);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("OnPointerEnter");
        if (onEnter != null)
        {
            onEnter(eventData);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("OnPointerExit");
        if (onExit != null)
        {
            onExit(eventData);
        }
    }


    public override void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp");
        if (onUp != null)
        {
            onUp(eventData);
        }
        // The press state is cleared after onUp runs, so the handler still sees the release before
        // the reset.
        _heldEventData = null;
        _pressed = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Debug.Log("OnDrag");
        if (onDrag != null)
        {
            onDrag(eventData);
        }
    }

    /// <summary>
    /// Clearing the flag on disable and enable keeps a press interrupted by deactivation from
    /// carrying over.
    /// </summary>
    private void OnDisable()
    {
        _pressed = false;
    }

    private void OnEnable()
    {
        _pressed = false;
    }
}
