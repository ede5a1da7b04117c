/*
 * Loads tip rows holding an ID, a text ID and a resource from the Data/Tips XML into a dictionary
 * keyed by ID, and returns one chosen at random. GetInstance lazily creates one shared object, and
 * Init must run first to create and fill m_Dic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using Client;

public class TipsConfig {

	public struct STipsData
	{
		public uint							ID;				    //ID
		public uint							Translate;			//名称ID
		public string						Res;			    //资源
	}
	
	private static TipsConfig instance;

	private const string	strRootHead = "Tips";
	
	private Dictionary<uint, STipsData>   m_Dic;	
	
	
	public TipsConfig()
	{
	
	}
	
	public static TipsConfig GetInstance()
	{
		if( instance == null )
		{
			instance = new TipsConfig();
		}
		
		return instance;
	}
		
	public void Init()
	{
		m_Dic = new Dictionary<uint, STipsData>();
		
		XmlInterface.BindXMLNodeParser("Data/Tips", this.ParseTipsConfig);
		XmlInterface.LoadAndParseXML("Data/Tips");
	}
	
	public STipsData GetRandomTipsData()
	{
		STipsData Data = new STipsData();
		
		//随机取出一个值
		uint uKey = (uint)UnityEngine.Random.Range(0, m_Dic.Count);
		// Picks an index from 0 to Count-1, since integer Random.Range excludes the max, and
		// counts down through the enumeration to it. With 3 tips and index 2, the third entry
		// enumerated is returned. An empty table yields the default struct with ID 0.
		foreach(KeyValuePair<uint, STipsData> pair in m_Dic)
		{
			if (uKey == 0)
			{
				Data = pair.Value;
				break;
			}
			--uKey;
		}
		return Data;
	}
	
	void ParseTipsConfig( XmlNode node )
	{
		if( node.Name == strRootHead )
		{
			XmlElement Element = node as XmlElement;
			
			STipsData Data = new STipsData();
			
			XmlAttribute ID = Element.GetAttributeNode("ID");
			if( ID != null )
			{
				Data.ID = uint.Parse(Element.GetAttribute("ID"));
			}
			
			XmlAttribute translate = Element.GetAttributeNode("Translate");
			if( translate != null )
			{
				Data.Translate = uint.Parse(Element.GetAttribute("Translate"));
			}
			
			XmlAttribute Res = Element.GetAttributeNode("Res");
			if( Res != null )
			{
				Data.Res = Element.GetAttribute("Res").ToString();
			}
		
			// A repeated ID makes Add throw, and a row without an ID is stored under 0.
			m_Dic.Add(Data.ID, Data);
		}
	}
}
