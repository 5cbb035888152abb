/*
 * Game event identifiers; Undefine is zero, the enum's default value.
 */
using UnityEngine;

public enum EventId {
	Undefine = 0,
	OnStartGame = 1,
	OnGameOver = 2
}
