/*
 * Colors the background's first material once per Play call, blending a theme's start and end
 * colors by elapsed time.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public MeshRenderer render;

    private const float CHANGE_DURATION = 10;
    private float delta;
    UnityEngine.Color colorStart = Color.red;
    UnityEngine.Color colorEnd = Color.green;

    void Start()
    {
    }

    void Update()
    {

    }

    public void Play(int index)
    {
        colorStart = SingleInstance<DataModel>.Instance.backStartColors[index];
        colorEnd = SingleInstance<DataModel>.Instance.backEndColors[index];
        this.delta = CHANGE_DURATION;
        // PingPong over 10 s: at Time.time 13 it gives 7, so t = 0.7.
        float t = Mathf.PingPong(Time.time, CHANGE_DURATION) / CHANGE_DURATION;
        this.render.materials[0].color = UnityEngine.Color.Lerp(colorStart, colorEnd, t);
    }
}
