/*
 * Loads shop entries from the Data/Shop XML into a dictionary keyed by ID and hands back copies of
 * them by ID. GetInstance lazily creates one shared object. Init must run before any lookup,
 * because m_Dic exists only after it, and calling Init again replaces the dictionary.
 * ParseShopConfig is bound as the node parser for that file and keeps only nodes named Shop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Client;

public class ShopConfig {

	public struct SShopData
	{
		public uint							ID;				    //商店ID
		public uint							NameID;				//名称ID
		public uint							Introduce;			//介绍
		public string						Res;				//资源
		public uint							Num;			    //数量
		public uint							Gold;			    //花费金币
		public uint							Rmb;				//花费人名币
	}
	
	private static ShopConfig instance;

	private const string	strRootHead = "Shop";
	
	private Dictionary<uint, SShopData>   m_Dic;	
	
	public ShopConfig()
	{
	
	}
	
	public static ShopConfig GetInstance()
	{
		if( instance == null )
		{
			instance = new ShopConfig();
		}
		
		return instance;
	}

	public void Init()
	{
		m_Dic = new Dictionary<uint, SShopData>();
		
		XmlInterface.BindXMLNodeParser("Data/Shop", this.ParseShopConfig);
		XmlInterface.LoadAndParseXML("Data/Shop");
	}
	
	public bool GetShopConfigByID( uint ID, ref SShopData shop )
	{
		// An unknown ID returns false and leaves shop as the caller passed it.
		if( !m_Dic.ContainsKey(ID) )
		{
			return false;
		}
		
		shop = m_Dic[ID];
		
		return true;
	}
	
	void ParseShopConfig( XmlNode node )
	{
		if( node.Name == strRootHead )
		{
			XmlElement Element = node as XmlElement;
			
			SShopData Data = new SShopData();
			
			// Absent attributes keep their defaults of 0 or null. Present numeric attributes must
			// parse as uint, or uint.Parse throws.
			XmlAttribute ID = Element.GetAttributeNode("ID");
			if( ID != null )
			{
				Data.ID = uint.Parse(Element.GetAttribute("ID"));
			}
			
			XmlAttribute nameid = Element.GetAttributeNode("NameID");
			if( nameid != null )
			{
				Data.NameID = uint.Parse(Element.GetAttribute("NameID"));
			}
			
			XmlAttribute introduce = Element.GetAttributeNode("Introduce");
			if( introduce != null )
			{
				Data.Introduce = uint.Parse(Element.GetAttribute("Introduce"));
			}
			
			XmlAttribute res = Element.GetAttributeNode("Res");
			if( res != null )
			{
				Data.Res = Element.GetAttribute("Res").ToString();
			}
			
			XmlAttribute num = Element.GetAttributeNode("Num");
			if( num != null )
			{
				Data.Num = uint.Parse(Element.GetAttribute("Num"));
			}
			
			XmlAttribute gold = Element.GetAttributeNode("Gold");
			if( gold != null )
			{
				Data.Gold = uint.Parse(Element.GetAttribute("Gold"));
			}
			
			XmlAttribute rmb = Element.GetAttributeNode("Rmb");
			if( rmb != null )
			{
				Data.Rmb = uint.Parse(Element.GetAttribute("Rmb"));
			}
		
			// Dictionary.Add throws on a repeated ID, and an entry without an ID is stored under
			// 0.
			m_Dic.Add(Data.ID, Data);
		}
	}
}
