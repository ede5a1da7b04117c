/*
 * Loads prop rows from Data/Prop into a dictionary keyed by ID, each with a type number, a
 * resource string and a list of float quotas. It supports lookup and a uniform random pick. The
 * shared object from GetInstance needs Init first, because Init creates the dictionary, binds
 * ParsePropConfig and requests the load.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PropConfig
{
    //首结点
    const string strRootHead = "Prop";

    //数据结构
    public struct SPropData
    {
        public uint ID;
        public uint Type;
        public string Res;
        public List<float> Quota;
    }
    //单件
    private static PropConfig instance = null;

    //读出来的表
    Dictionary<uint, SPropData> m_Dic;

    public static PropConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new PropConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SPropData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Prop", ParsePropConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Prop");
    }

    //按ID查找道具配置
    public bool GetPropConfigByID(uint ID, ref SPropData prop)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false.
        if (!m_Dic.ContainsKey(ID))
            return false;
        prop = m_Dic[ID];
        return true;
    }

    //获取随机道具
    public SPropData GetRandomItemData()
    {
        SPropData item = new SPropData();
        // The index runs from 0 to Count-1 and is counted down in enumeration order. An empty
        // dictionary returns the default struct, with ID 0 and a null Quota.
        uint nIndex = (uint)Random.Range(0, m_Dic.Count);
        foreach (KeyValuePair<uint, SPropData> pair in m_Dic)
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

    private void ParsePropConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SPropData sProp = new SPropData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sProp.ID = uint.Parse(root.GetAttribute("ID"));
            // The attribute is read as lowercase "type"; XML names are case-sensitive, so a "Type"
            // attribute is ignored and Type stays 0.
            XmlAttribute xatType = root.GetAttributeNode("type");
            if (xatType != null)
                sProp.Type = uint.Parse(root.GetAttribute("type"));
            XmlAttribute xatRes = root.GetAttributeNode("Res");
            if (xatRes != null)
                sProp.Res = root.GetAttribute("Res").ToString();
            XmlAttribute xatQuota = root.GetAttributeNode("Quota");
            if (xatQuota != null)
            {
                string strValue = root.GetAttribute("Quota").ToString();
                if (sProp.Quota == null)
                    sProp.Quota = new List<float>();
                // Quota is a ':'-separated list of floats read with the invariant culture:
                // "0.5:1.25" gives [0.5, 1.25].
                string[] array = strValue.Split(':');
                for (int nIndex = 0; nIndex < array.Length; nIndex++)
                {
                    sProp.Quota.Add(float.Parse(array[nIndex], System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            // Add throws on a repeated ID.
            m_Dic.Add(sProp.ID, sProp);
        }
    }

}
