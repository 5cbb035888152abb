/*
 * Registers the config tables and loads them at once, LevelXml before ModelXml; a second Init
 * registers and loads each table again.
 */
using System.Collections.Generic;
using UnityEngine;

public class XmlManager : SingleInstance<XmlManager> {

	private List<IXml> manager = new List<IXml>();


	public void Init()
	{
		Register();
		Load();
	}

	private void Register() 
	{
		manager.Add(SingleInstance<LevelXml>.Instance);
		manager.Add (SingleInstance<ModelXml>.Instance);
	}

	private void Load() {
		foreach(var xml in manager) {
			xml.Load();
		}
	}
}
