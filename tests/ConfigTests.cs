/*
 * Checks the XML attribute helpers and the level, layout and model configs on small hand-written
 * elements. Each test parses its element with XElement.Parse and compares tuples, so one assertion
 * covers several fields at once.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using GameCore.Loader;
using Xunit;

/// <summary>The rules that the config loads rest on.</summary>
public class ConfigTests
{
    [Fact]
    public void GetAttributeGivesTheValueElseTheDefaultElseThrowsForARequiredOne()
    {
        XElement e = XElement.Parse("<level id=\"7\" />");
        // A present attribute wins over the default, an absent one falls back to the default, and
        // an absent one with no default throws.
        Assert.Equal(("7", "x"), (e.GetAttribute("id", "x"), e.GetAttribute("name", "x")));
        Assert.Equal((true, false), (e.HasAttribute("id"), e.HasAttribute("name")));
        Assert.Throws<KeyNotFoundException>(() => e.GetAttribute("name"));
    }

    [Fact]
    public void GetIntArraySkipsEmptyAndBadItems()
    {
        // The empty item and the unparsable x are dropped, leaving 1 and 3; an empty or absent
        // attribute gives an empty array.
        XElement e = XElement.Parse("<m list=\"1,,x,3\" empty=\"\" />");
        Assert.Equal(new[] { 1, 3 }, e.GetIntArray("list"));
        Assert.Empty(e.GetIntArray("empty"));
        Assert.Empty(e.GetIntArray("missing"));
    }

    [Fact]
    public void LevelConfigIsRandomOnlyForOneAndKeepsTheRateAsAWholePercentage()
    {
        var random = new LevelConfig();
        // isRandom 1 makes the level random with an empty configId, and temRate 0.257 is kept as
        // the whole percentage 25; in the preset below, 1 becomes 100.
        random.Load(XElement.Parse("<level id=\"2\" minFloor=\"5\" maxFloor=\"9\" isRandom=\"1\" modelListId=\"1\" itemNumLimit=\"2\" temRate=\"0.257\" />"));
        Assert.Equal((true, 25f, 5, 9, "", 2), (random.isRandom, random.temRate, random.minFloor, random.maxFloor, random.configId, random.itemNumLimit));
        var preset = new LevelConfig();
        preset.Load(XElement.Parse("<level minFloor=\"5\" maxFloor=\"9\" isRandom=\"2\" configId=\"L1\" modelListId=\"1\" itemNumLimit=\"0\" temRate=\"1\" />"));
        Assert.Equal((false, "L1", 100f), (preset.isRandom, preset.configId, preset.temRate));
        Assert.Throws<KeyNotFoundException>(() => new LevelConfig().Load(XElement.Parse("<level minFloor=\"5\" maxFloor=\"9\" isRandom=\"1\" itemNumLimit=\"0\" temRate=\"1\" />")));
        Assert.Throws<KeyNotFoundException>(() => new SpecialLevelConfig().Load(XElement.Parse("<config id=\"1\" modelId=\"101\" />")));
    }

    [Fact]
    public void ModelConfigListsItsModelsInOrder()
    {
        var config = new ModelConfig();
        config.Load(XElement.Parse("<model id=\"1\" modelList=\"101,105,102\" />"));
        Assert.Equal(("1", 3), (config.id, config.count));
        Assert.Equal(new[] { "101", "105", "102" }, config.modelList);
    }
}
