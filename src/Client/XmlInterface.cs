/*
 * Maps a Resources path to a callback and, in LoadAndParseXML, loads that text asset, parses it
 * and passes each child of its top-level root element to the callback in order. A parser must be
 * bound before its file is loaded; binding a path twice is logged and the first callback kept.
 * CreateOrReplaceWithEmptyXML writes the empty root shape the loader reads, and CreateNode appends
 * a text-only element.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;
using System.IO;

namespace Client
{
public class XmlInterface
{
    
    private static Dictionary<string, Action<XmlNode>> ParserDic = new Dictionary<string, Action<XmlNode>>();
    
    public static void BindXMLNodeParser(string strPath, Action<XmlNode> nodeParserFunc)
    {
        if (!ParserDic.ContainsKey(strPath))
        {
            ParserDic.Add(strPath, nodeParserFunc);
        }
        else
        {
            
            Debug.LogError("Config parser bind again! Path:" + strPath);
        }
    }

    public static bool LoadAndParseXML(string strPath)
    {
        // Bind accepts a null callback, so null is rejected here as well as a missing key.
        if (!ParserDic.ContainsKey(strPath) || ParserDic[strPath] == null)
        {
            Debug.LogError("Node parser not found! File name: " + strPath);
            return false;
        }

        try
        {
            XmlDocument doc = new XmlDocument();
            TextAsset textAsset = Resources.Load(strPath) as TextAsset;
            doc.LoadXml(textAsset.text);
            // ChildNodes includes comment and text nodes, so the callback receives those too; a
            // missing root or asset throws, and the catch returns false.
            XmlNodeList nodeList = doc.SelectSingleNode("root").ChildNodes;
            for (int i = 0; i < nodeList.Count; ++i)
            {
                // If a callback throws, later nodes are skipped while earlier ones stay applied.
                ParserDic[strPath](nodeList[i]);
            }
        }
        catch (Exception error)
        {
            string excepMsg = string.Format("parse .xml faild with path: {0}, exception message: {1} \r\n",strPath, error.Message);
            Debug.LogError(excepMsg);
            return false;
        }

        return true;
    }

    public static bool CreateOrReplaceWithEmptyXML(string path)
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            doc.AppendChild(node);
            XmlNode rootNode = doc.CreateElement("root");
            doc.AppendChild(rootNode);
            doc.Save(path);
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }

        return true;
    }

    public static void CreateNode(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
    {
        XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, name, null);
        node.InnerText = value;
        parentNode.AppendChild(node);
    }
}

}
