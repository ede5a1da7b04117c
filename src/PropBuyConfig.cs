/*
 * Loads purchasable prop rows (ID, Name, Res, UnitPrice) from Data/PropBuy into a dictionary keyed
 * by ID. The shared object from GetInstance needs Init first, because Init creates the dictionary,
 * binds ParsePropBuyConfig and requests the load.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PropBuyConfig
{
    //首结点
    const string strRootHead = "PropBuy";

    //数据结构
    public struct SPropBuyData
    {
        public uint ID;
        public string Name;
        public string Res;
        public uint UnitPrice;
    }
    //单件
    private static PropBuyConfig instance = null;

    //读出来的表
    Dictionary<uint, SPropBuyData> m_Dic;

    public static PropBuyConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new PropBuyConfig();
        }

        return instance;
    }

    public void Init()
    {
        m_Dic = new Dictionary<uint, SPropBuyData>();
        Client.XmlInterface.BindXMLNodeParser("Data/PropBuy", ParsePropBuyConfig);
        Client.XmlInterface.LoadAndParseXML("Data/PropBuy");
    }

    //按ID查找道具购买配置
    public bool GetPropBuyConfigByID(uint ID, ref SPropBuyData prop)
    {
        // Before Init m_Dic is null, so this throws; an unknown ID returns false and leaves prop
        // unchanged.
        if (!m_Dic.ContainsKey(ID))
            return false;
        prop = m_Dic[ID];
        return true;
    }

    private void ParsePropBuyConfig(XmlNode node)
    {
        // Only PropBuy elements become rows. Name and Res are stored as raw text, and UnitPrice
        // must be an unsigned integer or the parse throws.
        if (node.Name == strRootHead)
        {
            XmlElement root = (XmlElement)node;
            SPropBuyData sProp = new SPropBuyData();
            XmlAttribute xatID = root.GetAttributeNode("ID");
            if (xatID != null)
                sProp.ID = uint.Parse(root.GetAttribute("ID"));
            XmlAttribute xatName = root.GetAttributeNode("Name");
            if (xatName != null)
                sProp.Name = root.GetAttribute("Name").ToString();
            XmlAttribute xatRes = root.GetAttributeNode("Res");
            if (xatRes != null)
                sProp.Res = root.GetAttribute("Res").ToString();
            XmlAttribute xatUnitPrice = root.GetAttributeNode("UnitPrice");
            if (xatUnitPrice != null)
                sProp.UnitPrice = uint.Parse(root.GetAttribute("UnitPrice"));
            // Add throws on a repeated ID.
            m_Dic.Add(sProp.ID, sProp);
        }
    }

}
