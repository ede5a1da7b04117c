using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Xunit;

public class ConfigRulesTests : GameTest
{
    /// <summary>Writes rows to Assets/Resources/TestData/{name}.xml and loads them with the config's own parser.</summary>
    static bool Load(object config, string parser, string name, string rows)
    {
        string path = "TestData/" + name;
        // LoadAndParseXML is given the Resources path without ".xml". The file on disk adds the
        // extension under the build output's Assets/Resources.
        string file = Path.Combine(AppContext.BaseDirectory, "Assets/Resources", path + ".xml");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root>\n" + rows + "\n</root>");
        // The parsers are non-public instance methods. A wrong name makes GetMethod give null, and
        // CreateDelegate then throws.
        MethodInfo m = config.GetType().GetMethod(parser, BindingFlags.Instance | BindingFlags.NonPublic);
        Client.XmlInterface.BindXMLNodeParser(path, (Action<XmlNode>)Delegate.CreateDelegate(typeof(Action<XmlNode>), config, m));
        return Client.XmlInterface.LoadAndParseXML(path);
    }

    /// <summary>
    /// A missing list renders as "null", so it can be told apart from an empty one. The invariant
    /// culture keeps 0.5 from rendering as "0,5".
    /// </summary>
    static string Join<T>(System.Collections.Generic.List<T> list) =>
        list == null ? "null" : string.Join("|", list.Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));

    /// <summary>
    /// Rows with and without the list go to different files, so each case loads its own file.
    /// </summary>
    static string Kind(string attributes) => attributes == "" ? "bare" : "list";

    /// <summary>Parses one row of the table with the given attributes and renders its list field.</summary>
    static string ParsedList(string table, string attributes)
    {
        // Every case writes ID 901 and reads it back by that ID.
        string row = $"<{table} ID=\"901\" Type=\"901\" {attributes}/>";
        switch (table)
        {
            case "Checkpoint":
                var cp = new CheckpointConfig.SCheckPointData();
                Assert.True(Load(CheckpointConfig.GetInstance(), "ParseCheckPointConfig", "cp_" + Kind(attributes), row));
                Assert.True(CheckpointConfig.GetInstance().GetCheckPointConfigByID(901, ref cp));
                return Join(cp.EnemyId);
            case "Map":
                var map = new MapConfig.SMapData();
                Assert.True(Load(MapConfig.GetInstance(), "ParseMapConfig", "map_" + Kind(attributes), row));
                Assert.True(MapConfig.GetInstance().GetMapConfigByID(901, ref map));
                return Join(map.Obstacle);
            case "Prop":
                var prop = new PropConfig.SPropData();
                Assert.True(Load(PropConfig.GetInstance(), "ParsePropConfig", "prop_" + Kind(attributes), row));
                Assert.True(PropConfig.GetInstance().GetPropConfigByID(901, ref prop));
                return Join(prop.Quota);
            default:
                var msg = new MsgConfig.SMsgData();
                Assert.True(Load(MsgConfig.GetInstance(), "ParseMsgConfig", "msg_" + Kind(attributes), row));
                Assert.True(MsgConfig.GetInstance().GetMsgConfigByID(901, ref msg));
                return Join(msg.ResList);
        }
    }

    [Theory]
    [InlineData("Checkpoint", "EnemyId=\"4:5:6\"", "4|5|6")]
    [InlineData("Map", "Obstacle=\"2:4\"", "2|4")]
    [InlineData("Prop", "Quota=\"0.5:1.5\"", "0.5|1.5")]
    [InlineData("Message", "Res=\"a::b\"", "a||b")]
    [InlineData("Checkpoint", "", "null")]
    [InlineData("Map", "", "null")]
    [InlineData("Prop", "", "null")]
    [InlineData("Message", "", "null")]
    public void ColonListsSplitAndMissingListStaysNull(string table, string attributes, string expected)
    {
        Assert.Equal(expected, ParsedList(table, attributes));
        AssertCleanLog();
    }

    [Fact]
    public void CheckpointPropNumReadsTypeCommaCountPairs()
    {
        // Colons separate the pairs and a comma separates type from count, so "1,2:4,1" gives type
        // 1 ×2 and type 4 ×1.
        Assert.True(Load(CheckpointConfig.GetInstance(), "ParseCheckPointConfig", "cp_propnum",
            "<Checkpoint ID=\"902\" PropNum=\"1,2:4,1\" NumObstacle=\"7\"/>"));
        var cp = new CheckpointConfig.SCheckPointData();
        Assert.True(CheckpointConfig.GetInstance().GetCheckPointConfigByID(902, ref cp));
        Assert.Equal("1x2 4x1", string.Join(" ", cp.PropNum.Select(p => p.TypeID + "x" + p.Num)));
        // The NumObstacle attribute fills NumObstack. Attributes left out, such as NumEnemy and
        // RefreshRange, stay 0.
        Assert.Equal(7u, cp.NumObstack);
        Assert.Equal(0u, cp.NumEnemy);
        Assert.Equal(0f, cp.RefreshRange);
    }

    [Fact]
    public void MissingFileFailsWithParseError()
    {
        Client.XmlInterface.BindXMLNodeParser("TestData/nothing_here", n => { });
        Assert.False(Client.XmlInterface.LoadAndParseXML("TestData/nothing_here"));
        Assert.Contains(Debug.errors, e => e.Contains("parse .xml faild"));
    }

    [Fact]
    public void BadRowFailsButKeepsEarlierRows()
    {
        // The empty Obstacle on 912 fails the load. 911 before it stays loaded, and nothing from
        // 912 on is kept.
        Assert.False(Load(MapConfig.GetInstance(), "ParseMapConfig", "map_badrow",
            "<Map ID=\"911\" Obstacle=\"1\"/>\n<Map ID=\"912\" Obstacle=\"\"/>\n<Map ID=\"913\" Obstacle=\"2\"/>"));
        var map = new MapConfig.SMapData();
        Assert.True(MapConfig.GetInstance().GetMapConfigByID(911, ref map));
        Assert.False(MapConfig.GetInstance().GetMapConfigByID(912, ref map));
        Assert.False(MapConfig.GetInstance().GetMapConfigByID(913, ref map));
        Assert.Contains(Debug.errors, e => e.Contains("parse .xml faild"));
    }
}
