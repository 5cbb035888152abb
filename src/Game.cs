/*
 * Start initializes the manager singletons in a fixed order, then opens the lobby window.
 * FixedUpdate drives the life manager on each physics step once initialization has finished.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    public GameObject tower;
    bool inited = false;

    // Use this for initialization
    void Start()
    {
        Init();
        Work();
    }

    /// <summary>
    /// 在此初始化管理器
    /// </summary>
    void Init()
    {
        inited = false;
        SingleInstance<ResourceManager>.Instance.Init();
        SingleInstance<LifeManager>.Instance.Init();
        SingleInstance<XmlManager>.Instance.Init();
        SingleInstance<WindowsManger>.Instance.Init();
        // DataModel is initialized before LocalStoreManager, which caches the model and loads
        // saved values into it.
        SingleInstance<DataModel>.Instance.Init();
        SingleInstance<LocalStoreManager>.Instance.Init();
        SingleInstance<AdManager>.Instance.Init();
        inited = true;
    }

    void Work()
    {
        SingleInstance<WindowsManger>.Instance.Show("LobbyWindow");
    }

    void FixedUpdate()
    {
        if (this.inited)
        {
            // 生命驱动
            SingleInstance<LifeManager>.Instance.Tick(Time.fixedDeltaTime);
        }
    }
}
