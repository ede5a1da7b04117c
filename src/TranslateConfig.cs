/*
 * Loads text strings from the Data/Translate XML into a dictionary keyed by ID and returns them by
 * ID. GetInstance lazily creates one shared object. Init must run before any lookup, since m_Dic
 * is created there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Client;

public class TranslateConfig {

	public struct STranslateData
	{
		public uint							ID;				    //ID
		public string						Content;			//内容
	}
	
	private static TranslateConfig instance;

	private const string	strRootHead = "Translate";
	
	private Dictionary<uint, STranslateData>   m_Dic;	
			
	
	public TranslateConfig()
	{
	
	}
	
	public static TranslateConfig GetInstance()
	{
		if( instance == null )
		{
			instance = new TranslateConfig();
		}
		
		return instance;
	}

	public void Init()
	{
		m_Dic = new Dictionary<uint, STranslateData>();
		
		XmlInterface.BindXMLNodeParser("Data/Translate", this.ParseTranslateConfig);
		XmlInterface.LoadAndParseXML("Data/Translate");
	}

	public bool GetTranslateConfigByID( uint ID, ref STranslateData translate )
	{
		// An unknown ID returns false and leaves translate unchanged.
		if( !m_Dic.ContainsKey(ID) )
		{
			return false;
		}
		
		translate = m_Dic[ID];
		
		return true;
	}
	
	void ParseTranslateConfig( XmlNode node )
	{
		if( node.Name == strRootHead )
		{
			XmlElement Element = node as XmlElement;
			
			STranslateData Data = new STranslateData();
			
			XmlAttribute id = Element.GetAttributeNode("ID");
			if( id != null )
			{
				Data.ID = uint.Parse(Element.GetAttribute("ID"));
			}
			
			XmlAttribute content = Element.GetAttributeNode("Content");
			if( content != null )
			{
				Data.Content = Element.GetAttribute("Content").ToString();
			}
			
		
			// Add throws on a repeated ID. A row without an ID or Content keeps 0 or null for that
			// field.
			m_Dic.Add(Data.ID, Data);
		}
	}
	

}
