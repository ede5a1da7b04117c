/*
 * Loads warning rows from Data/EarlyWarning, each an ID and a Res string, into a dictionary keyed
 * by ID. The shared object from GetInstance needs Init first: Init creates the dictionary,
 * registers ParseEarlyWarningConfig with Client.XmlInterface, then requests the load.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class EarlyWarningConfig
{
    //首结点
    const string strRootHead = "EarlyWarning";

    //数据结构
    public struct SEarlyWarningData
    {
        public uint ID;
        public string Res;
    }
    //单件
    private static EarlyWarningConfig instance = null;

    //读出来的表
    Dictionary<uint, SEarlyWarningData> m_Dic;

    public static EarlyWarningConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new EarlyWarningConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SEarlyWarningData>();
        Client.XmlInterface.BindXMLNodeParser("Data/EarlyWarning", ParseEarlyWarningConfig);
        Client.XmlInterface.LoadAndParseXML("Data/EarlyWarning");
    }

    //按ID查找预警配置
    public bool GetEarlyWarningConfigByID(uint ID, ref SEarlyWarningData warning)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false and leaves
        // warning unchanged.
        if (!m_Dic.ContainsKey(ID))
            return false;
        warning = m_Dic[ID];
        return true;
    }

    private void ParseEarlyWarningConfig(XmlNode node)
    {
        // Only EarlyWarning elements are read. A row without ID gets key 0, and a repeated ID
        // makes Add throw.
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SEarlyWarningData sEarlyWarning = new SEarlyWarningData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sEarlyWarning.ID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatRes = root.GetAttributeNode("Res");
            if (xatRes != null)
                sEarlyWarning.Res = root.GetAttribute("Res").ToString();
            m_Dic.Add(sEarlyWarning.ID, sEarlyWarning);
        }
    }

}
