/*
 * Adds at most one click component per GameObject and relays pointer clicks to onClick with the
 * object and the event data.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 给物体添加点击监听
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// A plain field: assigning replaces earlier handlers, so use += to keep them.
    /// </summary>
    public Action<GameObject, PointerEventData> onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke(gameObject, eventData);
    }
}
