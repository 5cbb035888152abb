/*
 * Parses one model group: an id and a comma-separated modelList whose entries are kept exactly as
 * written.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using GameCore.Loader;

public class ModelConfig {
	public string id;
	public int count;
	public List<string> modelList;



	public void Load (XElement element)
	{
		this.id = element.GetAttribute("id");
		string modelStr = element.GetAttribute ("modelList");
		string[] models = modelStr.Split (',');
		if (models.Length > 0) {
			this.modelList = new List<string> ();
			foreach (string model in models) {
				this.modelList.Add (model);
			}
		}
		// Split always returns at least one piece, so the list is never null here; "a,,b" yields
		// three entries, one of them empty, and a count of 3.
		this.count = this.modelList.Count;
	}
}
