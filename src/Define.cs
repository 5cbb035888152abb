/*
 * Game-wide constants: tag strings that collision code compares object tags against, the ball's
 * spawn coordinates, gameplay counts, and the names of sound clips.
 */
using UnityEngine;



public static class Define {
	public const string TAG_SAFE = "safe";
	public const string TAG_DANGER = "danger";
	public const string TAG_BOTTOM = "bottom";
	public const string TAG_ACCELERATE = "accelerate";
	public const int ACCELERATE_FLOOR = 8;
	public const float BALL_BORN_X = 6.42f;
	public const float BALL_BORN_Y = 8.3f;
	public const float BALL_BORN_Z = -27.85f;
	public const int BREAK_COUNT = 3;

	public const string RADISH = "luobo";

	// 音效
	public const string BACK_SOUND = "back";	
	public const string NORMAL_COLLIDER_SOUND = "normalcollider";	
	/// <summary>
	/// Uses the same clip name as NORMAL_COLLIDER_SOUND, so danger hits play the normal collision
	/// sound.
	/// </summary>
	public const string DANGER_COLLIDER_SOUND = "normalcollider";	
	public const string ACCELERATE_SOUND = "accelerate";	
	public const string ACCELERATE_BREAK_SOUND = "break";	
	public const string EAT_RADISH_SOUND = "radish";	
	/// <summary>
	/// Same clip name as VICTORY_SOUND, so starting a game and winning play the same sound.
	/// </summary>
	public const string GAMESTART_SOUND = "victory";	
	public const string GAMEOVER_SOUND = "gameover";	
	public const string VICTORY_SOUND = "victory";	
}
