/*
 * Loads message rows from Data/Message into a dictionary keyed by the Type attribute, so
 * GetMsgConfigByID takes a type value as its ID. Each row holds a list of resource strings and a
 * float probability. The shared object from GetInstance needs Init first, because Init creates the
 * dictionary, binds ParseMsgConfig and requests the load.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class MsgConfig
{
    //首结点
    const string strRootHead = "Message";

    //数据结构
    public struct SMsgData
    {
        public uint Type;
        public List<string> ResList;
        public float Probability;
    }
    //单件
    private static MsgConfig instance = null;

    //读出来的表
    Dictionary<uint, SMsgData> m_Dic;

    public static MsgConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new MsgConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SMsgData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Message", ParseMsgConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Message");
    }

    //按类型查找消息配置
    public bool GetMsgConfigByID(uint ID, ref SMsgData msg)
    {
        // Before Init m_Dic is null, so this throws; an unknown type returns false.
        if (!m_Dic.ContainsKey(ID))
            return false;
        msg = m_Dic[ID];
        return true;
    }

    private void ParseMsgConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SMsgData sMsg = new SMsgData();
            XmlAttribute xatType = root.GetAttributeNode("Type");
            if (xatType != null)
                sMsg.Type = uint.Parse(root.GetAttribute("Type"));
            XmlAttribute xatRes = root.GetAttributeNode("Res");
            if (xatRes != null)
            {
                string strValue = root.GetAttribute("Res").ToString();
                if (sMsg.ResList == null)
                    sMsg.ResList = new List<string>();
                // Pieces are kept as raw strings, so empty ones stay: "a::b" gives ["a", "", "b"].
                string[] array = strValue.Split(':');
                for (int nIndex = 0; nIndex < array.Length; nIndex++)
                {
                    sMsg.ResList.Add(array[nIndex]);
                }
            }
            XmlAttribute xatProbability = root.GetAttributeNode("Probability");
            if (xatProbability != null)
                sMsg.Probability = float.Parse(root.GetAttribute("Probability"), System.Globalization.CultureInfo.InvariantCulture);
            // Two Message rows with the same Type make Add throw.
            m_Dic.Add(sMsg.Type, sMsg);
        }
    }

}
