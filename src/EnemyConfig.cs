/*
 * Loads enemy rows (EnemyID, AvatarID, Speed) from Data/Enemy into a dictionary keyed by EnemyID.
 * It supports lookup by ID and a uniform random pick. The shared object from GetInstance needs
 * Init before either, because Init creates the dictionary, binds ParseEnemyConfig and then
 * requests the load.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class EnemyConfig
{
    //首结点
	const string strRootHead = "Enemy";

    //数据结构
    public struct SEnemyData
    {
        public uint EnemyID;
        public uint AvatarID;
        public float Speed;
    }
    //单件
    private static EnemyConfig instance = null;

    //读出来的表
    Dictionary<uint, SEnemyData> m_Dic;

    public static EnemyConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new EnemyConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SEnemyData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Enemy", ParseEnemyConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Enemy");
    }

    //按ID查找敌人配置
    public bool GetEnemyConfigByID(uint ID, ref SEnemyData enemy)
    {
        if (!m_Dic.ContainsKey(ID))
            return false;
        enemy = m_Dic[ID];
        return true;
    }

    public SEnemyData GetRandomEnemyData()
    {
        SEnemyData item = new SEnemyData();
        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
        // Count-1. The loop counts it down in dictionary enumeration order: with Count 3 and index
        // 2, the third entry enumerated is returned. With an empty dictionary the loop never
        // matches, and the default struct (EnemyID 0) is returned.
        uint nIndex = (uint)Random.Range(0, m_Dic.Count);
        foreach (KeyValuePair<uint, SEnemyData> pair in m_Dic)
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


    private void ParseEnemyConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SEnemyData sEnemy = new SEnemyData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sEnemy.EnemyID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatAvatarID = root.GetAttributeNode("AvatarID");
            if (xatAvatarID != null)
                sEnemy.AvatarID = uint.Parse(root.GetAttribute("AvatarID"));
            XmlAttribute xatSpeed = root.GetAttributeNode("Speed");
            if (xatSpeed != null)
                sEnemy.Speed = float.Parse(root.GetAttribute("Speed"), System.Globalization.CultureInfo.InvariantCulture);
            // Add throws on a repeated EnemyID; a row with no ID uses key 0.
            m_Dic.Add(sEnemy.EnemyID, sEnemy);
        }
    }

}
