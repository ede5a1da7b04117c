/*
 * Loads prop refresh rows from Data/PropRefresh into a dictionary keyed by ID, each holding an
 * unsigned Probability. The shared object from GetInstance needs Init first, because Init creates
 * the dictionary, binds ParsePropRefreshConfig and requests the load.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PropRefreshConfig
{
    //首结点
    const string strRootHead = "PropRefresh";

    //数据结构
    public struct SPropRefreshData
    {
        public uint ID;
        public uint Probability;
    }
    //单件
    private static PropRefreshConfig instance = null;

    //读出来的表
    Dictionary<uint, SPropRefreshData> m_Dic;

    public static PropRefreshConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new PropRefreshConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SPropRefreshData>();
        Client.XmlInterface.BindXMLNodeParser("Data/PropRefresh", ParsePropRefreshConfig);
        Client.XmlInterface.LoadAndParseXML("Data/PropRefresh");
    }

    //按ID查找道具刷新配置
    public bool GetPropRefreshConfigByID(uint ID, ref SPropRefreshData propRefresh)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false.
        if (!m_Dic.ContainsKey(ID))
            return false;
        propRefresh = m_Dic[ID];
        return true;
    }

    private void ParsePropRefreshConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SPropRefreshData sPropRefresh = new SPropRefreshData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sPropRefresh.ID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatProbability = root.GetAttributeNode("Probability");
            // Probability is parsed as uint, so a value like "0.5" throws rather than loading.
            if (xatProbability != null)
                sPropRefresh.Probability = uint.Parse(root.GetAttribute("Probability"));
            // Add throws on a repeated ID; a row without ID uses key 0.
            m_Dic.Add(sPropRefresh.ID, sPropRefresh);
        }
    }

}
