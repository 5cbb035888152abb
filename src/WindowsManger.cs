/*
 * Creates, caches and toggles UI windows by resource name, parenting new ones under the UI
 * camera's object. Init must run before the first Show that creates a window, because that step
 * reads parent. Show and Hide call the window's BaseWindow OnShow and OnHide around activation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 窗口管理
/// </summary>
public class WindowsManger : SingleInstance<WindowsManger>, Life {

	private GameObject parent;

	private Dictionary<string, GameObject> dicWindow = new Dictionary<string, GameObject>();



	public void Init()
	{
		parent = UICamera.mainCamera.gameObject;
	}


	public void Tick (float interval)
	{
		
	}


	public void Show(string name) {
		// A cached window that Hide hid is reactivated and gets OnShow again; a shown one is left.
		if (dicWindow.ContainsKey (name) && dicWindow [name] != null) {
			if (!dicWindow [name].activeSelf) {
				dicWindow [name].SetActive (true);
				BaseWindow hidden = dicWindow [name].GetComponent<BaseWindow> ();
				if (hidden != null) {
					hidden.OnShow ();
				}
			}
			return;
		}
		GameObject go = SingleInstance<ResourceManager>.Instance.InstanceObj (name);
		if (go == null) {
			Debug.LogError (string.Format ("创建{0}窗口失败！", name));
			return;
		}
		go.SetActive (true);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		BaseWindow window = go.GetComponent<BaseWindow> ();
		if (window != null) {
			window.OnShow ();
		}
		// This overwrites any entry whose window was destroyed, because Unity's null check treats
		// destroyed objects as null.
		dicWindow [name] = go;
	}

	public void Hide(string name) {
		if (dicWindow.ContainsKey (name) && dicWindow [name] != null) {
			BaseWindow window = dicWindow [name].GetComponent<BaseWindow> ();
			if (window != null) {
				window.OnHide ();
			}
			// OnHide runs before deactivation, while the window is still active.
			dicWindow [name].SetActive (false);
		}
	}

	public void HideAll() {
		// Hide only changes active state, not the dictionary, so enumerating it here does not
		// throw.
		foreach (KeyValuePair<string, GameObject> valuePair in dicWindow) {
			if (valuePair.Value != null) {
				Hide (valuePair.Key);
			}
		}
	}
		

}
