/*
 * Holds one level's settings parsed from a Level.xml element, plus the fixed-layout entries loaded
 * for non-random levels. Attributes read without a default throw KeyNotFoundException when
 * missing, and numeric ones throw FormatException when the text is not a number.
 */
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using GameCore.Loader;

public class SpecialLevelConfig {
	public string id;
	public string modelId;
	public float angle;
	public void Load(XElement element)
	{            
		this.id = element.GetAttribute("id", string.Empty);
		this.modelId = element.GetAttribute("modelId", string.Empty);
		// There is no default here, so every special-level entry must carry an angle.
		this.angle = (float)Convert.ToDouble (element.GetAttribute ("angle"));
	}
}

public class LevelConfig {

	public string id;
	public int minFloor;
	public int maxFloor;
	public bool isRandom;
	public string modelListId;
	public int itemNumLimit;
	public string configId;
	/// <summary>
	/// LevelXml fills this only for non-random levels that have a configId; otherwise it stays
	/// null.
	/// </summary>
	public List<SpecialLevelConfig> specialLevels;
	public float temRate;

	public void Load(XElement element) {
		this.id = element.GetAttribute("id", string.Empty);   
		this.minFloor = Convert.ToInt32(element.GetAttribute("minFloor"));
		this.maxFloor = Convert.ToInt32 (element.GetAttribute ("maxFloor"));
		// Only the value 1 counts as random; 0, 2 or any other integer means a fixed layout.
		this.isRandom = Convert.ToInt32 (element.GetAttribute ("isRandom")) == 1;
		this.configId = element.GetAttribute ("configId", string.Empty);
		this.modelListId = element.GetAttribute ("modelListId");
		this.itemNumLimit = Convert.ToInt32 (element.GetAttribute ("itemNumLimit"));
		// Going through decimal keeps the scaling exact before truncation: "0.29" gives 29, where
		// double math gives 28.999... and truncates to 28; "0.355" gives 35.
		this.temRate = (int)((decimal)Convert.ToDouble(element.GetAttribute ("temRate")) * 100);
	}
}
