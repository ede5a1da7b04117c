/*
 * Loads map points from Data/Map1-Point into a dictionary keyed by ID, each holding unsigned X and
 * Z values. The shared object from GetInstance needs Init before lookups, because Init creates the
 * dictionary, binds ParseMap1PointConfig and then requests the load.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Map1PointConfig
{
    //首结点
    const string strRootHead = "Map1-Point";

    //数据结构
    public struct SMap1PointData
    {
        public uint ID;
        public uint X;
        public uint Z;
    }
    //单件
    private static Map1PointConfig instance = null;

    //读出来的表
    Dictionary<uint, SMap1PointData> m_Dic;

    public static Map1PointConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new Map1PointConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SMap1PointData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Map1-Point", ParseMap1PointConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Map1-Point");
    }

    //按ID查找地图点配置
    public bool GetMap1PointConfigByID(uint ID, ref SMap1PointData map1Point)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false.
        if (!m_Dic.ContainsKey(ID))
            return false;
        map1Point = m_Dic[ID];
        return true;
    }

    private void ParseMap1PointConfig(XmlNode node)
    {
        // The element name must match "Map1-Point" exactly.
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SMap1PointData sMap1Point = new SMap1PointData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sMap1Point.ID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatX = root.GetAttributeNode("PointX");
            if (xatX != null)
                sMap1Point.X = uint.Parse(root.GetAttribute("PointX"));
            XmlAttribute xatZ = root.GetAttributeNode("PointZ");
            if (xatZ != null)
                sMap1Point.Z = uint.Parse(root.GetAttribute("PointZ"));
            // Add throws on a repeated ID.
            m_Dic.Add(sMap1Point.ID, sMap1Point);
        }
    }

}
