/*
 * Persists the current level and best score in PlayerPrefs under the keys save_key_0 and
 * save_key_1, so Save and Load must use the same order.
 */
using UnityEngine;

public class LocalStoreManager : SingleInstance<LocalStoreManager>
{
    private const string SAVE_KEY = "save_key_{0}";
    private int saveIndex = 0;
    private DataModel model;

    public void Init()
    {
        model = SingleInstance<DataModel>.Instance;
        Load();
    }

    public void Save()
    {
        saveIndex = 0;
        PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), model.currentLevel);
        PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), model.bestScore);
        PlayerPrefs.Save();
    }

    public void Load()
    {
        saveIndex = 0;
        model.currentLevel = PlayerPrefs.GetInt(string.Format(SAVE_KEY,saveIndex++), -1);

        // -1 marks a missing key, so a first run starts at level 1; a missing best score reads as
        // 0.
        if (model.currentLevel == -1)
        {
            model.currentLevel = 1;
        }

        model.bestScore = PlayerPrefs.GetInt(string.Format(SAVE_KEY,saveIndex++), 0);
    }
}
