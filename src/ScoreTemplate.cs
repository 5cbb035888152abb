/*
 * Runs one floating score popup: the label pops from zero to 1.3 scale in 0.3 s, settles back to 1
 * from 0.36 s, and fades out while rising from y 330 to 660 over one second. Recycle fires at 1.01
 * s, just after every tween has ended, and sets the recycle flag.
 */
using UnityEngine;

public class ScoreTemplate : MonoBehaviour {

	public TweenAlpha tweenAlpha;
	public TweenPosition tweenPosition;
	public TweenScale tweenScale;
	public UILabel scoreLabel;

	public bool recycle = false;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void Play(int score) {
		scoreLabel.text = "+" + score.ToString ();
		tweenScale.from = Vector3.zero;
		tweenScale.to = new Vector3 (1.3f, 1.3f, 1.3f);
		tweenScale.duration = 0.3f;
		tweenScale.Play (true);
		// Invoke looks methods up by name, so renaming ScaleSelf or Recycle breaks these calls
		// without a compile error.
		Invoke ("ScaleSelf", 0.36f);
		tweenAlpha.from = 1;
		tweenAlpha.to = 0;
		tweenAlpha.duration = 1f;
		tweenAlpha.Play (true);
		tweenPosition.from = new Vector3 (0, 330, 0);
		tweenPosition.to = new Vector3 (0, 660, 0);
		tweenPosition.duration = 1f;
		tweenPosition.Play (true);
		Invoke ("Recycle", 1.01f);
	}

	void Recycle() {
		Reset();
	}

	void ScaleSelf() {
		tweenScale.from = new Vector3 (1.3f, 1.3f, 1.3f);
		tweenScale.to = Vector3.one;
		tweenScale.duration = 0.3f;
		tweenScale.Play (true);
	}

	public void Reset()
	{
		recycle = true;
	}
}
