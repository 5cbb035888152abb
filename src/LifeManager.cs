/*
 * Fans one Tick out to the registered Life singletons in registration order: EventManager, then
 * WindowsManger.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeManager : SingleInstance<LifeManager> {

	private List<Life> manager = new List<Life>();


	/// <summary>
	/// Calling Init twice registers both again, so each would be ticked twice per call.
	/// </summary>
	public void Init ()
	{
		Register();
	}

	public void Register()
	{
		manager.Add(SingleInstance<EventManager>.Instance);
		manager.Add(SingleInstance<WindowsManger>.Instance);
	}

	public void Tick(float interval) {
		foreach (Life life in manager) {
			life.Tick(interval);
		}
	}

}
