using UnityEngine;
using System.Collections;
using System.IO;

public class FileTest : MonoBehaviour {
	// Use this for initialization
	private string str1 = "111";
	private string str2 = "222";
	private string str3 = "333";
	private string str4 = "444";
	private string str5 = "555";
	private string str6 = "666";
	private string str7 = "777";

	private string str8 = "888";
	void Start () {
		string filePath3=Application.streamingAssetsPath+"/Android/RoleBaseList.json";
		string filePath4="file://"+filePath3;
		string filePath5=Application.streamingAssetsPath+"/Android/RoleBaseList.txt";
		string filePath6="file://"+filePath5;
		
		StartCoroutine(ReaderFile(filePath3,1));
		StartCoroutine(ReaderFile(filePath4,2));
		StartCoroutine(ReaderFile(filePath5,3));
		StartCoroutine(ReaderFile(filePath6,4));

		// Readers 5 to 7 store fixed strings instead of the response, so their labels only show
		// that the request finished.
		string filePath7= Application.persistentDataPath;		
		string filePath8="file://"+filePath7;
		string filePath9="jar:file://"+filePath7;
		StartCoroutine(ReaderFile(filePath7,5));
		StartCoroutine(ReaderFile(filePath8,6));
		StartCoroutine(ReaderFile(filePath9,7));

		string path= Application.persistentDataPath+"/Android";
		CreateFolders(path);
		createJson();
		string filePath10=Application.persistentDataPath+"/Android/test.json";
		filePath10="file://"+filePath10;	
		
		StartCoroutine(ReaderFile(filePath10,8));
	}
	public IEnumerator ReaderFile(string file_path,int i)
	{
		// The 30-second wait leaves the initial digits on screen long enough to see before any
		// label changes.
		yield return new WaitForSeconds(30);
		WWW read = new WWW(file_path);
		yield return read;
		if(read.isDone) 
		{
			if(i==1){
				str1=read.text;
			}else if(i==2){
				str2=read.text;
			}else if(i==3){
				str3=read.text;
			}else if(i==4){
				str4=read.text;
			}else if(i==5){
				str5="-555";
			}else if(i==6){
				str6="-666";
			}else if(i==7){
				str7="-777";
			}else if(i==8){
				str8=read.text;
			}
		}
		read.Dispose();
	}
	void OnGUI(){
		GUI.Label(new Rect(10,10,100,30),str1);
		GUI.Label(new Rect(10,30,100,30),str2);
		GUI.Label(new Rect(10,50,100,30),str3);
		GUI.Label(new Rect(10,70,100,30),str4);
		GUI.Label(new Rect(10,90,100,30),str5);
		GUI.Label(new Rect(10,110,100,30),str6);
		GUI.Label(new Rect(10,130,100,30),str7);
		GUI.Label(new Rect(10,150,100,30),str8);
	}
	
	public void CreateFolders (string folderPath)
	{
		if(!Directory.Exists(folderPath)){
			Directory.CreateDirectory(folderPath);
		}
	}

	//创建Json文件
	public void createJson()
	{
		string path = Application.persistentDataPath+"/Android/test.json";
		FileInfo temFile = new FileInfo(path);
		// Either branch leaves a file holding only "222": the old file is deleted first, and
		// AppendText creates the file when it is absent.
		temFile.Delete();
		
		StreamWriter sw;
		
		if(!temFile.Exists)
		{
			sw = temFile.CreateText();
		}
		else
		{
			sw = temFile.AppendText();
		}
		
		sw.Write("222");
		sw.Close();
		sw.Dispose();
	}
	//读取文件
	public void ReaderFile(string file_path)
	{
		StreamReader stream_read = null;
		if(File.Exists(file_path)) {
			stream_read = File.OpenText(file_path);
		}
		else {
			Debug.LogWarning("No find files");
			return;
		}
		
		string file_data = stream_read.ReadToEnd();
		stream_read.Close();
		stream_read.Dispose();
	}

}
