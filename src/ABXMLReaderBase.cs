/*
 * Loads one XML document into m_Xml and answers XPath and tag queries against it. The document
 * comes either from a file under the persistent data folder or from a TextAsset resource. Every
 * query method reads m_Xml, so the constructor must have loaded it first, and only LOCAL_DATA and
 * RESOURCE load anything.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class ABXMLReaderBase
{

    public enum eParserType{
        RESOURCE,
        LOCAL_DATA,
        ONLINE_FILE,
        MAX
    }

    public XmlDocument m_Xml; 
	public const string NULL = "NULL";

    /// <summary>
    /// With LOCAL_DATA, a missing file falls back to RESOURCE only when a_shouldCheckLocal is true;
    /// otherwise m_Xml stays null.
    /// </summary>
    public ABXMLReaderBase(string a_path , eParserType a_resourceType , bool a_shouldCheckLocal)
	{
		if(a_resourceType == eParserType.LOCAL_DATA)
		{
        FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/" + a_path + ".xml");
        if (fileInfo.Exists)
        {
          using (StreamReader streamReader = fileInfo.OpenText())
          {
            m_Xml = new XmlDocument();
            // A null resolver stops the document from fetching external DTDs or entities.
            m_Xml.XmlResolver = null;
            m_Xml.Load((TextReader) streamReader);
          }
        }
        else if (a_shouldCheckLocal)
          a_resourceType = ABXMLReaderBase.eParserType.RESOURCE;
		}

		if(a_resourceType == eParserType.RESOURCE)
		{
			TextAsset loadedRes = AssetBundles.LoadResource(a_path , null , typeof(TextAsset)) as TextAsset;

			MemoryStream fs = new MemoryStream(loadedRes.bytes);
			
			m_Xml        = new XmlDocument();
			m_Xml.XmlResolver = null;
			m_Xml.Load(fs);
			fs.Close();
			// The parsed XmlDocument no longer needs the TextAsset, so its memory is released.
			Resources.UnloadAsset(loadedRes);
			Resources.UnloadUnusedAssets();
		}

    }

	/// <summary>
	/// Takes an XPath such as "Root/Asset_Bundles/X/Name" and returns the node's text, or the NULL
	/// sentinel string when nothing matches.
	/// </summary>
	public string GetDataForNode(string a_path)
	{
		XmlNode xmlNode = m_Xml.SelectSingleNode(a_path);
		if (xmlNode == null)
			return NULL;

		string node = null;
		node = xmlNode.InnerText;
		
		if (node == null)
			return NULL;
		
		return node;
	}

	/// <summary>
	/// Flattens the children of every matched node in document order; text and comment children
	/// appear too, under names like "#text".
	/// </summary>
	public List<string> GetAllChildrenNodeNamesList(string a_path)
	{
		List<string> childNodesname = new List<string>();
		XmlNodeList mModelNodeList = m_Xml.SelectNodes(a_path);
		
		for(int count = 0 ; count < mModelNodeList.Count ; count++)
		{
			XmlNodeList mModelNodeXML =  mModelNodeList[count].ChildNodes;
			foreach (XmlNode node in mModelNodeXML)
			{
				childNodesname.Add(node.Name);
			}
		}
		
		return childNodesname;
	}

	public List<string> GetAllChildrenNodeDataList(string a_path)
	{
		List<string> childNodesname = new List<string>();
		XmlNodeList mModelNodeList = m_Xml.SelectNodes(a_path);
		
		for(int count = 0 ; count < mModelNodeList.Count ; count++)
		{
			XmlNodeList mModelNodeXML =  mModelNodeList[count].ChildNodes;
			
			foreach (XmlNode node in mModelNodeXML)
			{
				childNodesname.Add(node.InnerText);
			}
		}

		return childNodesname;
	}
	
	public XmlNodeList GetAllChildrenXmlNodes(string a_path)
	{
		XmlNodeList mModelNodeList = m_Xml.SelectNodes(a_path);
		
		return mModelNodeList;
	}

	public XmlNodeList GetElementsByTagName(string a_tag)
	{
		return m_Xml.GetElementsByTagName (a_tag);
	}
}
