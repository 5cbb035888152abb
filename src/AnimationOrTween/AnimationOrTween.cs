/*
 * Enums that configure UI tweens and animations: which way to play, whether to disable the target
 * after playing or enable it first, and which input event starts playback. DisableCondition reuses
 * Direction's -1/0/1 numbering for its reverse and forward cases.
 */
using System.Diagnostics.CodeAnalysis;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction event should be triggered in.
	/// </summary>
	[DoNotObfuscateNGUI]
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	[DoNotObfuscateNGUI]
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	[DoNotObfuscateNGUI]
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	[DoNotObfuscateNGUI]
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
