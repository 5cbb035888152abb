// Small working replacement of the NGUI members that src/ calls (DoNotObfuscateNGUI, UILabel,
// UISprite, UICamera, UIEventListener, NGUITools and the position, scale and alpha tweens). Own
// code, written from those callers.
using System;
using System.Collections.Generic;
using UnityEngine;

[AttributeUsage(AttributeTargets.All)]
public class DoNotObfuscateNGUI : Attribute
{
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
    public float alpha = 1f;
}

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;
}

public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> all = new List<UICamera>();

    public UICamera()
    {
        all.Add(this);
    }

    /// <summary>The Camera on the scene's object that holds the UICamera.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera camera in all)
            {
                if (camera != null && camera.isActiveAndEnabled)
                {
                    return camera.GetComponent<Camera>();
                }
            }
            return null;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public Action<GameObject> onClick;
    public Action<GameObject, Vector2> onDrag;

    /// <summary>The listener on that object, added if none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, with identity local transform.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void DestroyChildren(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}

/// <summary>Animates from from to to over duration seconds as the frames run.</summary>
public abstract class TweenBase : MonoBehaviour
{
    public float duration = 1f;
    private float factor = 1f;
    private bool forward = true;

    /// <summary>Plays from the start: from to to when forward, else back from to to from.</summary>
    public void Play(bool forward)
    {
        this.forward = forward;
        factor = 0f;
        enabled = true;
        Apply(forward ? 0f : 1f);
    }

    void Update()
    {
        if (factor >= 1f)
        {
            return;
        }
        factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
        Apply(forward ? factor : 1f - factor);
    }

    protected abstract void Apply(float t);
}

public class TweenAlpha : TweenBase
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float t)
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            label.alpha = from + (to - from) * t;
        }
    }
}

public class TweenPosition : TweenBase
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}

public class TweenScale : TweenBase
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}
