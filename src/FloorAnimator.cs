/*
 * Animates and removes one floor. Init gathers the Animators of direct children, then recursively
 * tints every descendant tagged safe or danger with the chosen theme color and remembers those
 * renderers. PlayAnimator turns off their colliders and plays the falling state at a speed set by
 * the accelerate buff or the changeColor flag. It then schedules DestroySelf, which fires the
 * after-score callback and destroys the floor. Init must run before PlayAnimator, since it sets
 * the model reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorAnimator : MonoBehaviour
{
    private List<Animator> animators = new List<Animator>();
    private List<MeshRenderer> safeRenders = new List<MeshRenderer>();
    private List<MeshRenderer> dangerRenders = new List<MeshRenderer>();
    private int colorIndex = 0;
    private DataModel model;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(int color)
    {
        model = SingleInstance<DataModel>.Instance;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Animator animator = this.transform.GetChild(i).GetComponent<Animator>();
            if (animator != null)
            {
                // Only direct children are checked for an Animator; deeper ones are not played.
                animators.Add(animator);
            }
        }
        colorIndex = color;
        FindAllMeshRender(this.transform);
    }

    public void PlayAnimator(bool changeColor = false)
    {
        foreach (var render in safeRenders)
        {
            render.gameObject.GetComponent<MeshCollider>().enabled = false;
        }

        foreach (var render in dangerRenders)
        {
            render.gameObject.GetComponent<MeshCollider>().enabled = false;
        }

        foreach (var animator in animators)
        {
            animator.speed = 1.2f;
            // Accelerated or breaking floors play at 2.5 instead of 1.2 and are destroyed after
            // 0.3 s instead of 0.6 s.
            if (model.haveAccelerateBuff || changeColor)
            {
                animator.speed = 2.5f;
            }
            animator.Play("falling");
        }

        if (model.haveAccelerateBuff || changeColor)
        {
            // Invoke finds the method by name, so renaming DestroySelf silently stops the removal.
            Invoke("DestroySelf", 0.3f);
        }
        else
        {
            Invoke("DestroySelf", 0.6f);
        }

        if (changeColor)
        {
            foreach (var render in safeRenders)
            {
                render.materials[0].color = Helper.ColorToOne(255, 36, 0);
            }

            foreach (var render in dangerRenders)
            {
                render.materials[0].color = Helper.ColorToOne(255, 36, 0);
            }

            // The break sound plays on a separate object parented under Scene/Temp, so it keeps
            // playing after this floor is destroyed.
            GameObject go = GameObject.Find("Scene/Temp");
            GameObject soundGo = new GameObject();
            soundGo.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            soundGo.AddComponent<DestroySelf>();
            soundGo.transform.parent = go.transform;
            AudioSource source = soundGo.AddComponent<AudioSource>();
            AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound("break");
            source.clip = clip;
            source.Play();
        }

        // A child named luobo, if present, is removed right away rather than falling with the
        // floor.
        Transform tran = transform.Find("luobo");
        if (tran != null)
        {
            Destroy(tran.gameObject);
        }
    }

    private void DestroySelf()
    {
        model.afterScoreAniDelegate();
        Destroy(this.gameObject);
    }

    private void FindAllMeshRender(Transform trans)
    {
        // The recursion visits every descendant but never the root itself; renderers tagged bottom
        // or with any other tag are skipped.
        if (trans.childCount == 0)
        {
            return;
        }
        MeshRenderer renderer;
        for (int i = 0; i < trans.childCount; i++)
        {
            renderer = trans.GetChild(i).gameObject.GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                switch (trans.GetChild(i).gameObject.tag)
                {
                    case "safe":
                        safeRenders.Add(renderer);
                        renderer.materials[0].color = model.safeColors[colorIndex];
                        break;
                    case "danger":
                        dangerRenders.Add(renderer);
                        renderer.materials[0].color = model.dangerColors[colorIndex];
                        break;
                    case "bottom":
                        break;
                    default:
                        break;
                }
            }
            FindAllMeshRender(trans.GetChild(i));
        }
    }
}
