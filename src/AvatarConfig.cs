/*
 * Loads avatar rows from the Data/Avatar table into a dictionary keyed by ID and answers lookups
 * from it. GetInstance creates one shared object on first use. Init must be called on that object
 * before any lookup, because it creates the dictionary, registers ParseAvatarConfig with
 * Client.XmlInterface and only then asks it to load the path.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class AvatarConfig
{
    //首结点
    const string strRootHead = "Avatar";

    //数据结构
    public struct SAvatarData
    {
        public uint ID;
        public string Res;
        public string HeadIcon;
        public string HeadImage;
    }
    //单件
    private static AvatarConfig instance = null;

    //读出来的表
    Dictionary<uint, SAvatarData> m_Dic;

    public static AvatarConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new AvatarConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SAvatarData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Avatar", ParseAvatarConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Avatar");
    }

    //按ID查找头像配置
    public bool GetAvatarConfigByID(uint ID, ref SAvatarData avatar)
    {
        // Before Init m_Dic is null, so this call throws; an unknown ID returns false and leaves
        // avatar unchanged.
        if (!m_Dic.ContainsKey(ID))
            return false;
        avatar = m_Dic[ID];
        return true;
    }

    private void ParseAvatarConfig(XmlNode node)
    {
        // Only elements named Avatar become rows and other nodes are skipped. A missing attribute
        // leaves its field at the default (0 or null), so two rows with no ID would both use key
        // 0.
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SAvatarData sAvatar = new SAvatarData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sAvatar.ID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatRes = root.GetAttributeNode("Res");
            if (xatRes != null)
                sAvatar.Res = root.GetAttribute("Res").ToString();
            XmlAttribute xatHeadIcon = root.GetAttributeNode("HeadIcon");
            if (xatHeadIcon != null)
                sAvatar.HeadIcon = root.GetAttribute("HeadIcon").ToString();
            XmlAttribute xatHeadImage = root.GetAttributeNode("HeadImage");
            if (xatHeadImage != null)
                sAvatar.HeadImage = root.GetAttribute("HeadImage").ToString();
            // Dictionary.Add throws on a repeated ID.
            m_Dic.Add(sAvatar.ID, sAvatar);
        }
    }

}
