/*
 * Loads TeamWalk XML rows that map a team size, TeamNumber, to a follower speed, and picks a speed
 * for a given count. GetInstance shares one lazily created object, and Init must run first to
 * create and fill m_Dic.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Client;

public class TeamWalkConfig {

	public struct STeamWalkData
	{
		public uint							TeamNumber;				//网络进行队列中最大人数
		public float						TeamSpeed;			    //跟随者速度
	}

	private static TeamWalkConfig instance;

	private const string	strRootHead = "TeamWalk";

	private Dictionary<uint, STeamWalkData>   m_Dic;	
	
	public TeamWalkConfig()
	{
	
	}
	
	public static TeamWalkConfig GetInstance()
	{
		if( instance == null )
		{
			instance = new TeamWalkConfig();
		}
		
		return instance;
	}

	public void Init()
	{
		m_Dic = new Dictionary<uint, STeamWalkData>();
		
		XmlInterface.BindXMLNodeParser("Data/TeamWalk", this.ParseTeamWalkConfig);
		XmlInterface.LoadAndParseXML("Data/TeamWalk");
	}

	public float GetSpeedRateByTeamNum( int nCount )
	{
		float fRate = 2.0f;
		//遍历配置表，找到应该的速度倍率
		foreach(KeyValuePair<uint, STeamWalkData> pair in m_Dic)
		{
			// Walks the entries in enumeration order, keeping each speed until one entry's
			// TeamNumber exceeds nCount. With rows 5→1.2, 10→1.5 and 15→1.8, nCount 3 gives 1.2, 7
			// gives 1.5, and 20 falls through to the last row's 1.8. An empty table gives 2.0.
			fRate = pair.Value.TeamSpeed;
			if (nCount < pair.Key)
			{
				break;
			}
		}
		return fRate;
	}
	
	void ParseTeamWalkConfig( XmlNode node )
	{
		if( node.Name == strRootHead )
		{
			XmlElement Element = node as XmlElement;
			
			STeamWalkData Data = new STeamWalkData();
			
			XmlAttribute num = Element.GetAttributeNode("TeamNumber");
			if( num != null )
			{
				Data.TeamNumber = uint.Parse(Element.GetAttribute("TeamNumber"));
			}
			
			XmlAttribute speed = Element.GetAttributeNode("TeamSpeed");
			if( speed != null )
			{
				// Parsed with the invariant culture, so a dot is the decimal separator whatever
				// the device locale.
				Data.TeamSpeed = float.Parse(Element.GetAttribute("TeamSpeed"), System.Globalization.CultureInfo.InvariantCulture);
			}
		
			m_Dic.Add(Data.TeamNumber, Data);
		}
	}
}
