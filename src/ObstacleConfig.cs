/*
 * Loads obstacle rows (ObstacleID, Res) from Data/Obstacle into a dictionary keyed by ObstacleID.
 * It supports lookup by ID and a uniform random pick. The shared object from GetInstance needs
 * Init first, because Init creates the dictionary, binds ParseObstacleConfig and requests the
 * load.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ObstacleConfig
{
    //首结点
    const string strRootHead = "Obstacle";

    //数据结构
    public struct SObstacleData
    {
        public uint ObstacleID;
        public string Res;
    }
    //单件
    private static ObstacleConfig instance = null;

    //读出来的表
    Dictionary<uint, SObstacleData> m_Dic;

    public static ObstacleConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new ObstacleConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SObstacleData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Obstacle", ParseObstacleConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Obstacle");
    }

    //按ID查找障碍物配置
    public bool GetObstacleConfigByID(uint ID, ref SObstacleData obstacle)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false.
        if (!m_Dic.ContainsKey(ID))
            return false;
        obstacle = m_Dic[ID];
        return true;
    }

    //获取随机障碍物
    public SObstacleData GetRandomObstacleData()
    {
        SObstacleData item = new SObstacleData();
        // Picks an index from 0 to Count-1 and counts it down in enumeration order; with Count 4
        // and index 0, the first entry enumerated is returned. An empty dictionary returns the
        // default struct, whose Res is null.
        uint nIndex = (uint)Random.Range(0, m_Dic.Count);
        foreach (KeyValuePair<uint, SObstacleData> pair in m_Dic)
        {
            if (nIndex == 0)
            {
                item = pair.Value;
                break;
            }
            nIndex--;
        }
        return item;
    }

    private void ParseObstacleConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SObstacleData sObstacle = new SObstacleData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sObstacle.ObstacleID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatRes = root.GetAttributeNode("Res");
            if (xatRes != null)
                sObstacle.Res = root.GetAttribute("Res").ToString();
            // Add throws on a repeated ObstacleID.
            m_Dic.Add(sObstacle.ObstacleID, sObstacle);
        }
    }

}
