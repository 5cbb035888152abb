/*
 * Loads prefabs and audio clips from Resources with a per-name cache. A lookup tries the cache,
 * then a registered path, then a default folder (Prefab/ or Sound/) plus the name, and stores
 * whatever it got, even null. Init registers the path tables and preloads every registered entry,
 * so later lookups hit the cache. InstanceObj returns a clone of the cached prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : SingleInstance<ResourceManager> {
    /// <summary>
    /// obj 路径
    /// </summary>
    private Dictionary<string, string> dicObjPath = new Dictionary<string, string>();

    private Dictionary<string, string> dicSoundPath = new Dictionary<string, string>();

    /// <summary>
    /// Caches keyed by resource name; a null entry counts as a miss, so a failed load is retried on
    /// the next request.
    /// </summary>
    private Dictionary<string, GameObject> dicObj = new Dictionary<string, GameObject>();
    private Dictionary<string, AudioClip> dicSound = new Dictionary<string, AudioClip>();

    /// <summary>
    /// 初始化资源管理器
    /// </summary>
    public void Init()
    {
        this.Register();
        this.InitLoad();
    }

    /// <summary>
    /// 实例化对象
    /// </summary>
    /// <param name="res"></param>
    /// <returns></returns>
    public GameObject InstanceObj(string res)
    {
        GameObject obj = this.LoadObj(res);
        if (obj != null)
        {
            // A clone is returned, so this method never places the cached prefab itself in the
            // scene.
            return GameObject.Instantiate(obj);
        }
        return null;
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="res"></param>
    /// <returns></returns>
    public GameObject LoadObj(string res)
    {
        // 先从缓存中加载。
        if (dicObj.ContainsKey(res) && dicObj[res] != null)
        {
            return dicObj[res];
        }

        // 如果配置了路径，从路径中加载。
        if (dicObjPath.ContainsKey(res))
        {
            GameObject obj = (GameObject)Resources.Load(dicObjPath[res]);
            // Indexer assignment adds or overwrites, so reloading after a null cache entry
            // replaces it.
            dicObj[res] = obj;
            return obj;
        }

        // 默认会去Prefab路径下根据名字加载资源。
        GameObject ret = (GameObject)Resources.Load("Prefab/" + res);
        dicObj[res] = ret;
        return ret;
    }

    public AudioClip LoadSound(string res)
    {
        // 先从缓存中加载。
        if (dicSound.ContainsKey(res) && dicSound[res] != null)
        {
            return dicSound[res];
        }

        // 如果配置了路径，从路径中加载。
        if (dicSoundPath.ContainsKey(res))
        {
            AudioClip obj = (AudioClip)Resources.Load(dicSoundPath[res], typeof(AudioClip));
            dicSound[res] = obj;
            return obj;
        }

        // 默认会去Sound路径下根据名字加载资源。
        AudioClip ret = (AudioClip)Resources.Load("Sound/" + res, typeof(AudioClip));
        dicSound[res] = ret;
        return ret;
    }

    /// <summary>
    /// 销毁资源
    /// </summary>
    /// <param name="res"></param>
    public void DestroyObj(string res)
    {
        // Destroys the object stored in the cache and drops its key, so the next LoadObj reloads
        // it from Resources.
        if (dicObj.ContainsKey(res) && dicObj[res] != null)
        {
            GameObject.Destroy(dicObj[res]);
            dicObj.Remove(res);
        }
    }


    /// <summary>
    /// 注册资源路径
    /// </summary>
    void Register()
    {
        // Register replaces both tables wholesale, discarding any paths added earlier; the level
        // entries match the default Prefab/ path anyway.
        dicObjPath = new Dictionary<string, string>()
        {
            {"LobbyWindow","Prefab/LobbyWindow"},
            {"101","Prefab/101"},
            {"102","Prefab/102"},
            {"103","Prefab/103"},
            {"104","Prefab/104"},
            {"105","Prefab/105"},
            {"106","Prefab/106"},
            {"107","Prefab/107"},
            {"108","Prefab/108"}
        };

        dicSoundPath = new Dictionary<string, string>()
        {
            {"back","Sound/back"},
            {"gameover","Sound/gameover"},
            {"normalcollider","Sound/normalcollider"},
            {"radish","Sound/radish"},
            {"victory","Sound/victory"},
            {"break","Sound/break"},
        };
    }

    private void InitLoad()
    {
        // 预加载Prefab
        foreach (var item in this.dicObjPath)
        {
            this.LoadObj(item.Key);
        }
        foreach (var item in this.dicSoundPath)
        {
            this.LoadSound(item.Key);
        }
    }

}
