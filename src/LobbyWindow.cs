/*
 * Drives the in-game HUD: starts the current level when shown, turns mouse drags into rotation,
 * pops up per-floor scores and a progress bar, and shows the win or loss panel with its revival,
 * restart and next-level paths. It works against the shared DataModel, subscribing to its score
 * and game-over delegates in OnShow and removing them in OnHide. The ball only starts moving once
 * OnClickStartGame enables its Ball component.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyWindow : BaseWindow {
	public GameObject moveTrigger;
	public GameObject gameOver;
	public UILabel gameOverTips;
	public GameObject scoreTemplate;
	public GameObject bestGo;
	public UILabel bestValue;
	public GameObject completedGo;
	public UILabel completedValue;
	public UISprite progress;

	public UILabel currentLevel;
	public UILabel nextLevel;
	public GameObject revival;
	public UILabel curentScore;
	public GameObject coverBg;
	public AudioSource sound;
	public GameObject nextLevelBack;


	/// <summary>
	/// Rotation per pixel of horizontal drag; OnGUI negates it, so dragging 10 px right rotates by
	/// -6.
	/// </summary>
	private const float moveSensitivity = 0.6f;


	private DataModel model;
	/// <summary>
	/// Outcome of the last OnGameOver, which OnRestart reads to choose the next-level label.
	/// </summary>
	private bool win;
	private LevelConfig config;
	private GameObject ball;
	private GameObject diedBall;
	private List<GameObject> scores; 

	public override void OnShow()
	{
		base.OnShow();

		model = SingleInstance<DataModel>.Instance;

		coverBg.SetActive (true);
		completedGo.SetActive (false);
		bestGo.SetActive (true);
		bestValue.text = "最佳:"+model.bestScore.ToString();
		currentLevel.text = model.currentLevel.ToString ();
		nextLevel.text = (model.currentLevel + 1).ToString ();
		progress.fillAmount = 0;
		model.StartGame (model.currentLevel.ToString());
		sound.Stop ();
		ball = GameObject.Find ("Battle/Ball");
		diedBall = GameObject.Find ("Battle/DiedBall");

		UIEventListener.Get (moveTrigger).onDrag += this.OnDrag;
		UIEventListener.Get (coverBg).onClick += this.OnClick;

		// WindowsManger calls OnShow again whenever it reactivates this window, so OnHide must
		// remove these handlers or each would fire once per showing.
		model.gameOverDelegate += this.OnGameOver;
		model.scoreDelegate += this.OnScoreChange;
		model.afterScoreAniDelegate += this.AfterScoreChange;
	}

	public override void OnHide()
	{
		base.OnHide();

		UIEventListener.Get (moveTrigger).onDrag -= this.OnDrag;
		UIEventListener.Get (coverBg).onClick -= this.OnClick;
		model.gameOverDelegate -= this.OnGameOver;
		model.scoreDelegate -= this.OnScoreChange;
		model.afterScoreAniDelegate -= this.AfterScoreChange;
	}

	/// <summary>
	/// Restarts after game over. After a win OnGameOver has already advanced currentLevel, so this
	/// starts the next level (the last one again after winning it); after a loss the same one.
	/// </summary>
	public void OnRestart() {
		nextLevelBack.SetActive (false);
		// Moves the death-animation ball back to the origin from where OnGameOver placed it.
		diedBall.transform.localPosition = Vector3.zero;
		sound.Play ();
		bestGo.SetActive (false);
		completedGo.SetActive (false);
		moveTrigger.SetActive (true);
		gameOver.SetActive (false);
		progress.fillAmount = 0;
		model.Reset ();
		if (win) {
			// OnGameOver keeps currentLevel at the last level, so on the last level both labels
			// show it.
			if (model.currentLevel == SingleInstance<LevelXml>.Instance.levels.Count) {
				nextLevel.text = model.currentLevel.ToString();
			} else {
				nextLevel.text = (model.currentLevel + 1).ToString();
			}
		} else {
			// Only a loss clears the score label; after a win it keeps its text until
			// OnScoreChange writes sumScore again.
			curentScore.text = "0";
			nextLevel.text = (model.currentLevel + 1).ToString();
		}
		model.StartGame (model.currentLevel.ToString());
		currentLevel.text = model.currentLevel.ToString ();
	}

	void OnClick(GameObject go) {

	}

	public void OnClickStartGame() {
		GameObject go = GameObject.Find ("Battle/Ball");
		// Enabling the Ball component is what starts play; OnShow only prepares the level.
		go.GetComponent<Ball> ().enabled = true;
		bestGo.SetActive (false);
		completedGo.SetActive (false);
		coverBg.SetActive (false);
		sound.Play ();
	}

	/// <summary>
	/// Drag rotation is handled in OnGUI instead.
	/// </summary>
	void OnDrag(GameObject go, Vector2 delta) {
	}

	void OnScoreChange() {
		// Each scored floor spawns a new popup under this window at y 330, the same height
		// ScoreTemplate's rise starts from.
		GameObject go = NGUITools.AddChild (transform.gameObject, scoreTemplate);
		go.SetActive (true);
		go.transform.localPosition = new Vector3(0, 330, 0);
		ScoreTemplate template = go.GetComponent<ScoreTemplate> ();
		template.Play (model.floorScore);
		curentScore.text = model.sumScore.ToString ();
		// The float cast avoids integer division: 5 of 20 floors gives 0.25.
		progress.fillAmount = (float)model.falledFloor / model.levelFloor;
	}

	void AfterScoreChange() {
	}

	/// <summary>
	/// Shows the game-over panel. A win below the last level advances currentLevel here, once, so
	/// OnRestart must not increment it again.
	/// </summary>
	void OnGameOver(bool win) {
		sound.Stop ();
		moveTrigger.SetActive (false);
		gameOver.SetActive (true);
		this.win = win;
		if (!win) {
			// On a loss the death-animation ball takes the live ball's place, and the live ball
			// goes back to the origin before the die animation plays.
			diedBall.transform.localPosition = ball.transform.localPosition;
			ball.transform.localPosition = Vector3.zero;
			gameOverTips.text = "重新开始";
			// A revival is offered only while revivals remain and an ad is ready, and offering it
			// uses one up even if the player declines.
			if (model.revival > 0 && SingleInstance<AdManager>.Instance.AdIsReady()) {
				model.revival--;
				revival.SetActive (true);
			} else {
				revival.SetActive (false);
			}
			diedBall.GetComponent<Animator> ().Play ("die", 0, 0);
		}  else {
			if (model.currentLevel < SingleInstance<LevelXml>.Instance.levels.Count) {
				model.currentLevel++;
			}
			gameOverTips.text = "下一关";
			revival.SetActive (false);
			nextLevelBack.SetActive (true);
		}
		// The best score only ever rises, and it is saved right after.
		model.bestScore = model.bestScore > model.sumScore ? model.bestScore : model.sumScore;
		SingleInstance<LocalStoreManager>.Instance.Save ();
		bestGo.SetActive (true);
		completedGo.SetActive (true);
		bestValue.text = "最佳:"+model.bestScore.ToString();
		// Same ratio as the progress bar, shown as a whole percent: 7 of 20 floors shows 35%.
		completedValue.text = "已完成:" + ((float)model.falledFloor / model.levelFloor * 100).ToString("f0") + "%";
	}

	Vector3 lastPos = Vector3.zero;
	Vector3 currentPos = Vector3.zero;

	void OnGUI() {
		// Input is ignored while the start cover or the game-over panel is up.
		if (coverBg.activeSelf || gameOver.activeSelf) {
			return;
		}
		if (Event.current.type == EventType.MouseDown) {
			// A press resets both anchors so a new drag starts from zero instead of jumping from
			// the previous touch.
			lastPos = Event.current.mousePosition;
			currentPos = Event.current.mousePosition;
		}
		if (Event.current.type == EventType.MouseDrag) {
			currentPos = Event.current.mousePosition;
			// The anchor moves only after a horizontal change, so each event applies just the
			// delta since the last one.
			if (lastPos.x != currentPos.x) {
				SingleInstance<DataModel>.Instance.SetRotation (-(currentPos.x - lastPos.x) * moveSensitivity);
				lastPos = currentPos;
			}
		}
	}

	public void OnClickRevival() {
		// 播放广告
		SingleInstance<AdManager>.Instance.waittingCount = SingleInstance<AdManager>.Instance.adInterval;
		SingleInstance<AdManager>.Instance.ShowAd ();
		nextLevelBack.SetActive (false);
		diedBall.transform.localPosition = Vector3.zero;
		sound.Play ();
		bestGo.SetActive (false);
		completedGo.SetActive (false);
		moveTrigger.SetActive (true);
		gameOver.SetActive (false);
		// Unlike OnRestart, this keeps the score label and progress bar and calls RevivalGame
		// rather than Reset and StartGame.
		model.RevivalGame (model.currentLevel.ToString ());
	}


}
