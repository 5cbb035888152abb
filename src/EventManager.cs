/*
 * Per-tick participant whose Tick accepts the elapsed interval and does nothing.
 */
using UnityEngine;

public class EventManager : SingleInstance<EventManager>, Life
{

    public void Tick(float interval)
    {

    }
}
