/*
 * Keeps grib.xml from streaming assets in memory under a Gribs root, edits Grib elements found by
 * their id attribute, and writes the file back in Close. Open must run first, because every other
 * method uses the document and root it sets up.
 */
using UnityEngine;
using System.Xml;
using System.IO;

class GribXml {
	
	private XmlDocument xmlDoc;
	private XmlNode xmlRoot;
	private XmlElement xmlBundle;
	private string path;

	public  void Open(){
		path=Application.streamingAssetsPath+"/Android/grib.xml";
		xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		// With no file on disk the document starts empty and gets a fresh Gribs root.
		if (File.Exists( path )) {
			xmlDoc.Load( path );
		}
		
		xmlRoot = xmlDoc.SelectSingleNode( "Gribs" );
		if ( xmlRoot == null ) {
			xmlRoot = xmlDoc.CreateElement( "Gribs" );
			xmlDoc.AppendChild( xmlRoot );
		}
	}

	public void RemoveXmlChild(string gribId){
		foreach(XmlElement xl1 in xmlRoot.ChildNodes)
		{
			if (xl1.GetAttribute("id") == gribId){
				xmlRoot.RemoveChild(xl1);
				break;
			}
		}
	}

	public void UpdateGribXml(string gribId,string x,string y){
		XmlElement xmlBundle = null;
		foreach(XmlElement xl1 in xmlRoot.ChildNodes)
		{
			if (xl1.GetAttribute("id")==gribId){
				xmlBundle = xl1;
				break;
			}
		}
		if (xmlBundle == null) {
			xmlBundle = xmlDoc.CreateElement( "Grib" );
			xmlBundle.SetAttribute("id", gribId);
			xmlRoot.AppendChild(xmlBundle);
		}
		
		
		
		// Each call appends another pos child; earlier positions for the same id are kept.
		if (xmlBundle != null) {
			XmlElement xe1 = xmlDoc.CreateElement( "pos" );
			xe1.SetAttribute("x",x );
			xe1.SetAttribute("y",y );
			xmlBundle.AppendChild(xe1);
		}

	}
	
	public void Close(){
		xmlDoc.Save (path);
	}
}
