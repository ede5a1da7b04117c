/*
 * Reads map rows from Data/Map, each holding a resource name, a music name and a list of obstacle
 * IDs. GetInstance creates one shared object on first use. Init creates the dictionary, binds
 * ParseMapConfig to Client.XmlInterface and then requests the load, so rows exist only after Init.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Map rows keyed by the ID attribute, stored as MapID. Init must run before lookups.
/// </summary>
public class MapConfig
{
    //首结点
    const string strRootHead = "Map";

    //数据结构
    public struct SMapData
    {
        public uint MapID;
        public string ResName;
        public List<uint> Obstacle;
        public string Music;
    }
    //单件
    private static MapConfig instance = null;

    //读出来的表
    Dictionary<uint, SMapData> m_Dic;

    public static MapConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new MapConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SMapData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Map", ParseMapConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Map");
    }

    //按ID查找地图配置
    public bool GetMapConfigByID(uint ID, ref SMapData map)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false and leaves map
        // unchanged.
        if (!m_Dic.ContainsKey(ID))
            return false;
        map = m_Dic[ID];
        return true;
    }

    private void ParseMapConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SMapData sMap = new SMapData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sMap.MapID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatResName = root.GetAttributeNode("ResName");
            if (xatResName != null)
                sMap.ResName = root.GetAttribute("ResName").ToString();
            XmlAttribute xatObstacle = root.GetAttributeNode("Obstacle");
            if (xatObstacle != null)
            {
                string strValue = root.GetAttribute("Obstacle").ToString();
                if (sMap.Obstacle == null)
                    sMap.Obstacle = new List<uint>();
                // Obstacle is ':'-separated, so "2:5" gives [2, 5]. Every piece must parse as
                // uint, and an empty attribute throws.
                string[] array = strValue.Split(':');
                for (int nIndex = 0; nIndex < array.Length; nIndex++)
                {
                    sMap.Obstacle.Add(uint.Parse(array[nIndex]));
                }
            }
            XmlAttribute xatMusic = root.GetAttributeNode("Music");
            if (xatMusic != null)
                sMap.Music = root.GetAttribute("Music").ToString();
            // Add throws if two Map rows share an ID; a row without ID uses key 0.
            m_Dic.Add(sMap.MapID, sMap);
        }
    }

}
