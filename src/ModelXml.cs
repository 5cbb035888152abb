/*
 * Reads Model.xml from streaming assets, blocking on WWW until the read is done, and indexes each
 * model group by its id.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using GameCore.Loader;

public class ModelXml : SingleInstance<ModelXml> ,IXml {
	public Dictionary<string,ModelConfig> dicModels = new Dictionary<string,ModelConfig>();

	public string Path ()
	{
		return "/Data/Model.xml";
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
		// Empty text leaves the dictionary unchanged.
		if (!string.IsNullOrEmpty(www.text)) {
			var xDoc = XDocument.Parse(www.text);
			var eRoot = xDoc.Elements("models");
			var models = eRoot.Elements("model");
			foreach(var m in models) {
				ModelConfig modelConfig = new ModelConfig ();
				modelConfig.Load(m);
				// A later element with the same id replaces the earlier one, and a repeated Load
				// overwrites entries rather than duplicating them.
				dicModels [modelConfig.id] = modelConfig;
			}
		}
	}

}
