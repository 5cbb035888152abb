using UnityEngine;

/// <summary>
/// Destroys its GameObject once life seconds have accumulated, two by default.
/// </summary>
public class DestroySelf : MonoBehaviour {

	public float life = 2;
	private float delta = 0;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		if (delta < life) {
			delta += Time.deltaTime;
		} else {
			Destroy (transform.gameObject);
		}
	}
}
