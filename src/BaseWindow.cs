using UnityEngine;

/// <summary>
/// Base for UI windows. WindowsManger calls OnShow each time it shows a hidden or new window and
/// OnHide when hiding it.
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
