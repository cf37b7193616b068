/*
 * Parses XML text and returns the child elements of its root whose integer id appears anywhere in
 * the nested id list, keyed by that id. ReadGrib expects a Gribs root and ReadBomb a Bombs root.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ReadXml
{
	public ReadXml ()
	{
	}
	public static Dictionary<int,XmlElement> ReadGrib(string text,List<List<int>> grib){
		Dictionary<int,XmlElement> dic=new Dictionary<int, XmlElement>();
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		// A document without a Gribs root makes SelectSingleNode return null, and reading
		// ChildNodes then throws.
		XmlNodeList xmlChild = xmlDoc.SelectSingleNode("Gribs").ChildNodes;
		//遍历根节点下面的子节点
		foreach(XmlElement xl1 in xmlChild)
		{
			for(int i=0;i<grib.Count;i++){
				for(int j=0;j<grib[i].Count;j++){
					// int.Parse throws when an id is missing or not numeric. The ContainsKey check
					// keeps the first element with a given id.
					if(int.Parse(xl1.GetAttribute("id"))==grib[i][j]&&!dic.ContainsKey(int.Parse(xl1.GetAttribute("id")))){
					   dic[int.Parse(xl1.GetAttribute("id"))]=xl1;
					}
				}
			}
		}
		return dic;
	}

	public static Dictionary<int,XmlElement> ReadBomb(string text,List<List<int>> bomb){
		Dictionary<int,XmlElement> dic=new Dictionary<int, XmlElement>();
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(text);
		XmlNodeList xmlChild = xmlDoc.SelectSingleNode("Bombs").ChildNodes;
		//遍历根节点下面的子节点
		foreach(XmlElement xl1 in xmlChild)
		{
			for(int i=0;i<bomb.Count;i++){
				for(int j=0;j<bomb[i].Count;j++){
					if(int.Parse(xl1.GetAttribute("id"))==bomb[i][j]&&!dic.ContainsKey(int.Parse(xl1.GetAttribute("id")))){
						dic[int.Parse(xl1.GetAttribute("id"))]=xl1;
					}
				}
			}
		}
		return dic;
	}
	
}
