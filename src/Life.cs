/*
 * Per-frame contract: LifeManager passes each implementation the elapsed interval through Tick.
 */
using UnityEngine;

public interface Life {
	void Tick (float interval);
}
