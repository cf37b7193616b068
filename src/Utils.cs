using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using System;

public class Utils
{
    public Utils()
    {

    }

    public static string GetFileFullPath(string absolutePath)
    {
        string result=string.Empty;
        result = Application.persistentDataPath + "/" + absolutePath;
        currPersistentExist = File.Exists(result);
        if(!currPersistentExist)
        {
            result = Application.streamingAssetsPath + "/" + absolutePath;
            if (result.IndexOf("://") == -1) { result = result; }
        }
        else
        {
            if (result.IndexOf("://") == -1) { result = "file://" + result; }
        }
        return result;
    }

    public static string GetBaseJsonFullPath(string absolutePath){
        string result = string.Empty;
        result = Application.streamingAssetsPath + "/" + absolutePath;
        if (result.IndexOf("://") == -1) { result = result; }
        return result;
    }

    /// <summary>
    /// Returns null instead of a path when the file is missing, after creating the folders that
    /// lead to it; callers must handle null.
    /// </summary>
    public static string GetPlayerInfoPath(string absolutePath)
    {
        string result = string.Empty;
        result = Application.persistentDataPath + "/" + absolutePath;
        currPersistentExist = File.Exists(result);
        if (!currPersistentExist)
        {
            // 建立文件夹
            CheckFolders(absolutePath);
            return null;
        }
        else
        {
            if (result.IndexOf("://") == -1) { result = "file://" + result; }            
        }
        return result;
    }

    public static string GetPlayerInfoFullPath(string name) {
        return GetPlayerInfoPath(GetAssetPath(name));
    }

    public static string GetRecordPlayerInfoFullPath(string name){
        string filePath = GetAssetPath (name);
        filePath = Application.persistentDataPath + "/" + filePath;
        if (filePath.IndexOf("://") == -1) { filePath = filePath; }
        return filePath;
    }

    public static string GetAssetFullPath(string assetPath)
    {
        return GetFileFullPath(GetAssetPath(assetPath));
    }

    public static string GetBaseDataFullPath(string assetPath){
        return GetBaseJsonFullPath (GetAssetPath (assetPath));
    }

    //根据当前系统选择读取路径
    public static string GetAssetPath(string name)
    {
        // The folder is Android on every platform, because nothing here depends on the running
        // system.
        string path = string.Empty;
        path = "Android";
        return path + "/" + name;
    }

    public static void CheckFolders(string absolutePath) {
        // The last segment is treated as the file name and skipped. For "a/b/c.json", the folders
        // .../a and then .../a/b are created.
        string[] letters = absolutePath.Split('/');
        string parent = Application.persistentDataPath;
        if (parent.IndexOf("://") == -1) { parent = parent; }
        for (int i = 0; i < letters.Length - 1; i++) {
            parent = parent + "/" + letters[i];
            CreateFolders(parent);
        }
    }

    public static void CreateFolders(string folderPath) {
        if (!Directory.Exists(folderPath)) {
            // A failure is only logged, so callers find out only when a later file operation
            // fails.
            try {
                Directory.CreateDirectory(folderPath);
            } catch {
                Debug.Log("创建不成功,或没有存储权限");
            }
        }
    }

    //定坐标转换成Int形式坐标
    public static int[] PointToPointAbleInt(string str){
        // Splits on commas and parses each part, so "3,4" gives {3, 4}. int.Parse throws on an
        // empty or non-numeric part.
        string[] s0 = str.Split(',');
        int[] point = new int[s0.Length];
        for (int i=0; i<s0.Length; i++) {
            point[i] = int.Parse(s0[i]);
        }
        return point;
    }

    //定坐标转换成Float形式坐标
    public static float[] PointToPointAbleFloat(string str){
        string[] s0 = str.Split(',');
        float[] point = new float[s0.Length];
        for (int i=0; i<s0.Length; i++) {
            // InvariantCulture makes the dot the decimal separator whatever the device locale, so
            // "1.5,2" gives {1.5, 2}.
            point[i] = float.Parse(s0[i], System.Globalization.CultureInfo.InvariantCulture);
        }
        return point;
    }

    //点坐标转换成List<List<Int>>形式坐标
    public static List<List<int>> PointToPointAbleList(string str){
        // Groups are separated by # and the numbers within a group by commas, giving one inner
        // list per group.
        string[] s0 = str.Split('#');//12,44#13,42
        List<List<int>> ListList=new List<List<int>>();
        for (int i=0; i<s0.Length; i++) {
            List<int> list = new List<int> ();
            string[] s1= s0 [i].Split(',');
            for (int k=0; k<s1.Length; k++) {
                list.Add (int.Parse (s1 [k]));
            }
            ListList.Add (list);
        }
        return ListList;
    }
    /// <summary>
    /// 将c# DateTime时间格式转换为Unix时间戳格式
    /// </summary>
    /// <param name="time"> DateTime时间格式</param>
    /// <returns>Unix时间戳格式</returns>
    public static long ConvertDateTimeLong(DateTime time)
    {
        // ToLocalTime treats the unspecified-kind date as UTC, so startTime is the Unix epoch in
        // local clock time. The cast truncates any fractional seconds.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); // 当地时区
        return (long)(time - startTime).TotalSeconds;
    }
    /// <summary>
    ///获取当前天的想对时间
    /// </summary>
    /// <returns>Unix时间戳格式</returns>
    public static long ConvertDayTimeLong()
    {
        DateTime time = DateTime.Now;
        int year = time.Year;
        int month = time.Month;
        int day = time.Day;
        return ConvertDateTimeLong(new DateTime(year, month, day));
    }
    /// <summary>
    /// 将秒数转换成时间字符串
    /// </summary>
    /// <param name="time">秒数</param>
    /// <returns>时:分:秒格式的字符串</returns>
    public static string ConvertDateTimeToString(long time)
    {
        // Integer division splits the total into parts: 3725 gives 1, 2 and 5, formatted as
        // "01:02:05". Parts below 10 get a leading zero.
        int hours = ((int)time) / 60 / 60;
        int minutes = ((int)time - hours * 60 * 60) / 60;
        int seconds = ((int)time - hours * 60 * 60 - minutes * 60);
        string sHours = hours.ToString();
        if (hours < 10)
        {
            sHours = "0" + sHours;
        }
        string sMinutes = minutes.ToString();
        if (minutes < 10)
        {
            sMinutes = "0" + sMinutes;
        }
        string sSeconds = seconds.ToString();
        if (seconds < 10)
        {
            sSeconds = "0" + sSeconds;
        }
        return sHours + ":" + sMinutes + ":" + sSeconds;
    }
    public static string ConvertDateTimeToStr(long time)
    {
        int hours = ((int)time) / 60 / 60;
        int minutes = ((int)time - hours * 60*60) / 60;
        int seconds = ((int)time -hours* 60 * 60 - minutes * 60);
        string sHours = hours.ToString();
        if (hours < 10)
        {
            sHours = "0" + sHours;
        }
        string sMinutes = minutes.ToString();
        if (minutes < 10)
        {
            sMinutes = "0" + sMinutes;
        }
        string sSeconds = seconds.ToString();
        if (seconds < 10)
        {
            sSeconds = "0" + sSeconds;
        }
        string result = sHours + ":" + sMinutes + ":" + sSeconds;
        // The hours part is dropped when it is zero, so 125 seconds gives "02:05".
        if (hours <= 0)
        {
            result = sMinutes + ":" + sSeconds;
        }
        
        return result;
    }

    public static bool currPersistentExist = false;
}
