using UnityEngine;

/// <summary>
/// Empty scene behaviour.
/// </summary>
public class Scene : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
