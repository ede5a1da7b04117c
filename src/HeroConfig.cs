/*
 * Loads hero rows from Data/Hero into a dictionary keyed by HeroID, with numeric name, text,
 * avatar and price fields. The shared object from GetInstance needs Init first, because Init
 * creates the dictionary, binds ParseHeroConfig and then requests the load. GetDic hands out the
 * live dictionary itself, so changes made through it show up in later lookups.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class HeroConfig
{
    //首结点
    const string strRootHead = "Hero";

    //数据结构
    public struct SHeroData
    {
        public uint HeroID;
        public uint NameID;
        public uint Introduce;
        public uint Res;
        public uint GlodSpend;
        public uint RmbSpend;
        public uint Number;
        public uint Open;
    }
    //单件
    private static HeroConfig instance = null;

    //读出来的表
    Dictionary<uint, SHeroData> m_Dic;

    public static HeroConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new HeroConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SHeroData>();
        Client.XmlInterface.BindXMLNodeParser("Data/Hero", ParseHeroConfig);
        Client.XmlInterface.LoadAndParseXML("Data/Hero");
    }

    //按ID查找英雄配置
    public bool GetHeroConfigByID(uint ID, ref SHeroData hero)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false and leaves hero
        // unchanged.
        if (!m_Dic.ContainsKey(ID))
            return false;
        hero = m_Dic[ID];
        return true;
    }

    public Dictionary<uint, SHeroData> GetDic()
    {
        // Returns the same dictionary object, not a copy; it is null before Init.
        return m_Dic;
    }

    private void ParseHeroConfig(XmlNode node)
    {
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SHeroData sHero = new SHeroData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sHero.HeroID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatNameID = root.GetAttributeNode("NameID");
            if (xatNameID != null)
                sHero.NameID = uint.Parse(root.GetAttribute("NameID"));
            XmlAttribute xatIntroduce = root.GetAttributeNode("Introduce");
            if (xatIntroduce != null)
                sHero.Introduce = uint.Parse(root.GetAttribute("Introduce"));
            XmlAttribute xatAvatarID = root.GetAttributeNode("AvatarID");
            // Res is filled from the AvatarID attribute as a number.
            if (xatAvatarID != null)
                sHero.Res = uint.Parse(root.GetAttribute("AvatarID"));
            XmlAttribute xatGoldSpend = root.GetAttributeNode("GoldSpend");
            // The GoldSpend attribute is stored in the field GlodSpend.
            if (xatGoldSpend != null)
                sHero.GlodSpend = uint.Parse(root.GetAttribute("GoldSpend"));
            XmlAttribute xatRmbSpend = root.GetAttributeNode("RmbSpend");
            if (xatRmbSpend != null)
                sHero.RmbSpend = uint.Parse(root.GetAttribute("RmbSpend"));
            XmlAttribute xatNumber = root.GetAttributeNode("Number");
            if (xatNumber != null)
                sHero.Number = uint.Parse(root.GetAttribute("Number"));
            XmlAttribute xatOpen = root.GetAttributeNode("Open");
            if (xatOpen != null)
                sHero.Open = uint.Parse(root.GetAttribute("Open"));
            // A repeated HeroID makes Add throw; a row without ID uses key 0.
            m_Dic.Add(sHero.HeroID, sHero);
        }
    }

}
