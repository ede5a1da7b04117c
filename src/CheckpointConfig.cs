/*
 * Loads level rows from Data/Checkpoint into a dictionary keyed by LevelID. Each row is built from
 * scalar attributes plus two colon-separated lists. GetInstance creates one shared object on first
 * use. Init must run first, because it creates the dictionary and registers ParseCheckPointConfig
 * with Client.XmlInterface before requesting the load. GetCheckPointConfigByID then copies a
 * stored row out to the caller.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class CheckpointConfig
{
    //首结点
    const string strRootHead = "Checkpoint";

    //数据结构
    public struct PointData
    {
        /// <summary>
        /// One PropNum entry, read from a "type,count" pair.
        /// </summary>
        public uint TypeID;
        public uint Num;
    }
    public struct SCheckPointData
    {
        public uint LevelID;
        public uint NumEnemy;
        public uint Max;
        public List<uint> EnemyId;
        public uint NumObstack;
        public List<PointData> PropNum;
        public uint RefreshInterval;
        public float RefreshRange;
        public uint TipsTime;
        public uint GhostSpeed;
        public uint AddSpeed;
    }
    //单件
    private static CheckpointConfig instance = null;

    //读出来的表
    Dictionary<uint, SCheckPointData> m_Dic;

    public static CheckpointConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new CheckpointConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SCheckPointData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Checkpoint", ParseCheckPointConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Checkpoint");
    }

    //按ID查找关卡配置
    public bool GetCheckPointConfigByID(uint ID, ref SCheckPointData checkPoint)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false and leaves
        // checkPoint unchanged.
        if (!m_Dic.ContainsKey(ID))
            return false;
        checkPoint = m_Dic[ID];
        return true;
    }

    private void ParseCheckPointConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SCheckPointData sCheckPoint = new SCheckPointData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sCheckPoint.LevelID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatNumEnemy = root.GetAttributeNode("NumEnemy");
            if (xatNumEnemy != null)
                sCheckPoint.NumEnemy = uint.Parse(root.GetAttribute("NumEnemy"));
            XmlAttribute xatMax = root.GetAttributeNode("Max");
            if (xatMax != null)
                sCheckPoint.Max = uint.Parse(root.GetAttribute("Max"));
            XmlAttribute xatEnemyId = root.GetAttributeNode("EnemyId");
            if (xatEnemyId != null)
            {
                string strValue = root.GetAttribute("EnemyId").ToString();
                if (sCheckPoint.EnemyId == null)
                    sCheckPoint.EnemyId = new List<uint>();
                // Splits on ':', so "3:7:12" gives EnemyId [3, 7, 12]. An empty attribute yields
                // one empty piece, and uint.Parse throws on it.
                string[] array = strValue.Split(':');
                for (int nIndex = 0; nIndex < array.Length; nIndex++)
                {
                    sCheckPoint.EnemyId.Add(uint.Parse(array[nIndex]));
                }
            }
            XmlAttribute xatNumObstacle = root.GetAttributeNode("NumObstacle");
            if (xatNumObstacle != null)
                sCheckPoint.NumObstack = uint.Parse(root.GetAttribute("NumObstacle"));
            XmlAttribute xatPropNum = root.GetAttributeNode("PropNum");
            if (xatPropNum != null)
            {
                string strValue = root.GetAttribute("PropNum").ToString();
                if (sCheckPoint.PropNum == null)
                    sCheckPoint.PropNum = new List<PointData>();
                // PropNum is a ':'-separated list of "type,count" pairs: "1,2:4,5" gives {TypeID
                // 1, Num 2} and {TypeID 4, Num 5}.
                string[] array = strValue.Split(':');
                for (int nIndex = 0; nIndex < array.Length; nIndex++)
                {
                    string[] array1 = array[nIndex].Split(',');
                    PointData pointData = new PointData();
                    pointData.TypeID = uint.Parse(array1[0]);
                    // A piece without a comma has no array1[1] and throws; any parts after the
                    // second are ignored.
                    pointData.Num = uint.Parse(array1[1]);
                    sCheckPoint.PropNum.Add(pointData);
                }
            }
            XmlAttribute xatRefreshInterval = root.GetAttributeNode("RefreshInterval");
            if (xatRefreshInterval != null)
                sCheckPoint.RefreshInterval = uint.Parse(root.GetAttribute("RefreshInterval"));
            XmlAttribute xatRefreshRange = root.GetAttributeNode("RefreshRange");
            if (xatRefreshRange != null)
                sCheckPoint.RefreshRange = float.Parse(root.GetAttribute("RefreshRange"), System.Globalization.CultureInfo.InvariantCulture);
            XmlAttribute xatTipsTime = root.GetAttributeNode("TipsTime");
            if (xatTipsTime != null)
                sCheckPoint.TipsTime = uint.Parse(root.GetAttribute("TipsTime"));
            XmlAttribute xatGhostSpeed = root.GetAttributeNode("GhostSpeed");
            if (xatGhostSpeed != null)
                sCheckPoint.GhostSpeed = uint.Parse(root.GetAttribute("GhostSpeed"));
            XmlAttribute xatAddSpeed = root.GetAttributeNode("AddSpeed");
            if (xatAddSpeed != null)
                sCheckPoint.AddSpeed = uint.Parse(root.GetAttribute("AddSpeed"));
            // Add throws if two rows share a LevelID.
            m_Dic.Add(sCheckPoint.LevelID, sCheckPoint);
        }
    }

}
