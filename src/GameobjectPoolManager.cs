/*
 * Pool manager that the Life interface lets a manager drive through Tick.
 */
using UnityEngine;


public class GameobjectPoolManager : Life {

	public void Tick (float interval)
	{
	}
}
