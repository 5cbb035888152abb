/*
 * Reads Level.xml from streaming assets into an ordered list and an id-keyed lookup, then for each
 * fixed level reads its own /Data/<configId>.xml of special entries. Each file is fetched with WWW
 * and busy-waited until done, so loading blocks the calling thread. LobbyWindow treats the list's
 * count as the last level number.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using GameCore.Loader;

public class LevelXml : SingleInstance<LevelXml> ,IXml {
	/// <summary>
	/// Load appends, so a second call duplicates every level here, while dicLevels just overwrites
	/// its entries.
	/// </summary>
	public List<LevelConfig> levels = new List<LevelConfig>();
	public Dictionary<string,LevelConfig> dicLevels = new Dictionary<string,LevelConfig>();

	public string Path ()
	{
		return "/Data/Level.xml";
	}

	public void Load ()
	{
		string filePath = Helper.GetStreamAssetsByPlatform(Path());
		if (string.IsNullOrEmpty(filePath)) {
			return;
		}
		var www = new WWW (filePath);
		while (!www.isDone)
		{
		}
		if (!string.IsNullOrEmpty(www.text)) {
			var xDoc = XDocument.Parse(www.text);
			var eRoot = xDoc.Elements("levels");
			var level = eRoot.Elements("level");
			foreach(var lv in level) {
				LevelConfig lvConfig = new LevelConfig ();
				lvConfig.Load(lv);
				if (!lvConfig.isRandom && !string.IsNullOrEmpty(lvConfig.configId)) {
					lvConfig.specialLevels = LoadSpecialLevel (string.Format ("/Data/{0}.xml", lvConfig.configId));
				}
				levels.Add (lvConfig);
				// A repeated id replaces the dictionary entry, but both copies stay in the list.
				dicLevels [lvConfig.id] = lvConfig;
			}
		}
	}

	public List<SpecialLevelConfig> LoadSpecialLevel(string xml) {
		List<SpecialLevelConfig> lvs = new List<SpecialLevelConfig> ();
		string filePath = Helper.GetStreamAssetsByPlatform(xml);
		if (string.IsNullOrEmpty(filePath)) {
			return null;
		}
		var www = new WWW (filePath);
		while (!www.isDone)
		{
		}
		// An empty read returns an empty list, not null.
		if (!string.IsNullOrEmpty(www.text)) {
			var xDoc = XDocument.Parse(www.text);
			var eRoot = xDoc.Elements("configs");
			var configs = eRoot.Elements("config");
			foreach(var cfg in configs) {
				SpecialLevelConfig config = new SpecialLevelConfig ();
				config.Load (cfg);
				lvs.Add (config);
			}
		}
		return lvs;
	}

}
