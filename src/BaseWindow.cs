using UnityEngine;

/// <summary>
/// Base for UI windows. WindowsManger calls OnShow when a window is first created and OnHide when
/// hiding it.
/// </summary>
public abstract class BaseWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual void OnShow() {}
	public virtual void OnHide() {}
}
