/*
 * Loads game data files as text through Unity's WWW coroutine and saves player state as JSON
 * files. Reads go through ReaderFile, which needs a running MonoBehaviour to host the coroutine.
 * The loaded text has its whitespace stripped and is DES-decrypted with a fixed key before it
 * reaches the caller's callback, so no read returns a value directly. Base data paths come from
 * Utils.GetBaseDataFullPath and player data paths from Utils.GetPlayerInfoFullPath. Each Record
 * method serializes an object with JsonUtility and overwrites one file under persistentDataPath.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using System;

public class StreamFile
{
    public StreamFile()
    {

    }

    /// <summary>
    /// Starts the load and returns at once; the callback runs on a later frame from the coroutine
    /// hosted on mono. Deactivating or destroying mono's GameObject stops that coroutine, and then
    /// the callback never runs.
    /// </summary>
    public static void ReaderFile(string file_path, MonoBehaviour mono, Action<string> callback)
    {
        mono.StartCoroutine(WWWReaderFile(file_path, callback));
    }
    /// 在UNITY文件中引用文件，百分百成功,流加载
    static IEnumerator WWWReaderFile(string file_path, Action<string> callback)
    {
        WWW read = new WWW(file_path);
        // Yielding the WWW suspends the coroutine until the request finishes.
        yield return read;
        if(read.isDone)
        {
            // Spaces, tabs and line breaks are removed before the text reaches DecryptDES, whether
            // they come from the file's layout or from its content.
            string str = StringReplace(read.text);
            // Every EncryptDES call in this class uses this same key, so text written by those
            // Record methods can be decrypted here.
            str = StringEncryption.DecryptDES(str,"ZTdkNTNm");
            // The callback receives the decrypted string; parsing it is left to the caller.
            callback(str);
        }
    }

    /// <summary>
    /// 去除字符里面的回车换行.
    /// </summary>
    /// <returns>The replace.</returns>
    /// <param name="str">String.要进行操作的字符</param>
    public static string StringReplace(string str){
        // Removes every space, carriage return, line feed and tab, including spaces inside JSON
        // string values. For example "a b\r\nc" becomes "abc".
        str = str.Replace(" ", string.Empty);
        str = str.Replace("\r", string.Empty);
        str = str.Replace("\n", string.Empty);
        str = str.Replace("\t", string.Empty);
        return str;
    }

    /// <summary>
    /// 给字符添加回车换行.
    /// </summary>
    /// <returns>The inset.</returns>
    /// <param name="str">String.要进行操作的字符</param>
    public static string StringInsert(string str){
        // Each lowercase p becomes an opening brace followed by a literal backslash and n, which
        // is three characters and not a newline. So "apb" becomes the five characters a, {, \, n,
        // b.
        str = str.Replace("p","{\\n");
        return str;
    }


    //读取BulletBaseJson文件
    public static void ReadBulletBaseJson(MonoBehaviour mono, Action<string> callback){
        // Base data is always read from streamingAssetsPath under the Android folder, because
        // GetBaseDataFullPath never looks in persistent storage.
        ReaderFile (Utils.GetBaseDataFullPath("BulletBaseList.json"), mono, callback);
    }

    //读取HpBaseJson文件
    public static void ReadHpBaseJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("HpBaseList.json"), mono, callback);
    }

    //读取RoleBaseJson文件
    public static void ReadRoleBaseJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("RoleBaseList.json"), mono, callback);
    }

    //读取SkillJson文件
    public static void ReadSkillTypeJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("SkillList.json"), mono, callback);
    }

    //读取GunJson文件
    public static void ReadGunJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("GunList.json"), mono, callback);
    }

    //读取qiji_gunJson文件
    public static void ReadFlyGunJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("FlyGunList.json"), mono, callback);
    }

    //读取npc_gunJson文件
    public static void ReadNpcGunJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("NpcGunList.json"), mono, callback);
    }

    //读取jewelBaseJson文件
    public static void ReadJewelBaseJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("JewelBaseList.json"), mono, callback);
    }

    //读取pointBaseJson文件
    public static void ReadPointJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("PointList.json"), mono, callback);
    }

    //读取propJson文件
    public static void ReadPropJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("PropList.json"), mono, callback);
    }

    //读取playerBaseJson文件
    public static void ReadPlayerBaseJson(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("PlayerBaseList.json"), mono, callback);
    }

    //读取RankName文件
    public static void ReadRankName(MonoBehaviour mono, Action<string> callback){
        // This is read the same way as the JSON files, so this text file is also
        // whitespace-stripped and decrypted.
        ReaderFile (Utils.GetBaseDataFullPath("RankName.txt"), mono, callback);
    }

    //读取taskImJson文件
    public static void ReadTaskIm(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("TaskImList.json"), mono, callback);
    }

    //读取taskOmJson文件
    public static void ReadTaskOm(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("TaskOmList.json"), mono, callback);
    }

    //读取mainTaskJson文件
    public static void ReadMainTask(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("MainTaskList.json"), mono, callback);
    }
    
    //读取shopJson文件
    public static void ReadShop(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("ShopList.json"), mono, callback);
    }

    //读取maskJson文件
    public static void ReadMask(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("MaskList.json"), mono, callback);
    }

    //读取bossSpeakJson文件
    public static void ReadBossSpeak(MonoBehaviour mono, Action<string> callback){
        ReaderFile (Utils.GetBaseDataFullPath("BossSpeakList.json"), mono, callback);
    }

    //读取玩家数据里面的PlayerJson文件
    public static void ReadPlayerInfoPlayer(MonoBehaviour mono, Action<string> callback){
        // GetPlayerInfoFullPath returns null when the file does not exist yet in
        // persistentDataPath, after creating its folder. The callback then receives null
        // synchronously, before this method returns, instead of on a later frame.
        string result=Utils.GetPlayerInfoFullPath("player.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }
    /// <summary>
    /// 读玩家每日签到json
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="callback"></param>
    public static void ReadPlayerCheckIn(MonoBehaviour mono, Action<string> callback) {
        // Follows the same null-or-load pattern as ReadPlayerInfoPlayer, for the daily check-in
        // file.
        string result = Utils.GetPlayerInfoFullPath("CheckIn.json");
        if (result == null) {
            callback(null);
        } else {
            ReaderFile(result, mono, callback);
        }
    }
    /// <summary>
    /// 读玩家排行
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="callback"></param>
    public static void ReadPlayerRank(MonoBehaviour mono, Action<string> callback) {
        string result = Utils.GetPlayerInfoFullPath("Rank.json");
        if (result == null) {
            callback(null);
        } else {
            ReaderFile(result, mono, callback);
        }
    }

    /// <summary>
    /// Reads the file written by RecordPlayerWarProp; the callback receives null when that file
    /// does not exist yet.
    /// </summary>
    public static void ReadPlayerWarProp(MonoBehaviour mono, Action<string> callback) {
        string result = Utils.GetPlayerInfoFullPath("playerWarPropList.json");
        if (result == null) {
            callback(null);
        } else {
            ReaderFile(result, mono, callback);
        }
    }

    //读取玩家数据里面的RoleBaseJson文件
    public static void ReadPlayerInfoRole(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("RoleBaseList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //读取玩家数据里面的GunJson文件
    public static void ReadPlayerInfoGun(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("GunList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //读取玩家数据里面的HpBaseJson文件
    public static void ReadPlayerInfoHp(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("HpBaseList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //读取玩家数据里面的PropJson文件
    public static void ReadPlayerInfoProp(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("playerPropList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //读取玩家数据里面的FlyGunJson文件
    public static void ReadPlayerInfoFlyGun(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("playerFlyGunList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //读取玩家数据里面的TaskImJson文件
    public static void ReadPlayerInfoTaskIm(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("playerTaskImList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //读取玩家数据里面的TaskOmJson文件
    public static void ReadPlayerInfoTaskOm(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("playerTaskOmList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //读取玩家数据里面的MainTaskJson文件
    public static void ReadPlayerInfoMainTask(MonoBehaviour mono, Action<string> callback){
        string result=Utils.GetPlayerInfoFullPath("playerMainTaskList.json");
        if (result == null) {
            callback (null);
        } else {
            ReaderFile (result, mono, callback);
        }
    }

    //文件的写入操作
    //记录玩家的playerJson里面的数据
    public static void RecordPlayerInfoPlayer(Player p){
        // JsonUtility serializes only the fields Unity can serialize, so the saved text holds p's
        // public and [SerializeField] fields.
        string json = JsonUtility.ToJson(p);
        string filePath = Utils.GetRecordPlayerInfoFullPath("player.json");
        FileInfo info = new FileInfo(filePath);
        // Deleting first makes each save replace the file instead of extending it. FileInfo.Delete
        // does nothing if the file is not there.
        info.Delete();
        StreamWriter sw;
        // CreateText throws if the Android folder under persistentDataPath does not exist. That
        // folder is created by Utils.CheckFolders when a ReadPlayerInfo method finds its file
        // missing.
        if(!info.Exists){   
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json);
        // Close flushes the written text to disk; the Dispose call after it has no further effect.
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// 记录玩家每日签到json
    /// </summary>
    public static void RecordCheckIn(CheckInJson p) {
        string json = JsonUtility.ToJson(p);
        // Encrypted with the same key that WWWReaderFile decrypts with, so ReadPlayerCheckIn gets
        // the original JSON back.
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("CheckIn.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if (!info.Exists) {
            sw = info.CreateText();
        } else {
            sw = info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }


    /// <summary>
    /// 记录玩家每日排行json
    /// </summary>
    public static void RecordPlayerRank(RankJson p) {
        // Rewrites Rank.json with the whole serialized RankJson on each call, so the file holds
        // only the latest state passed in.
        string json = JsonUtility.ToJson(p);
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("Rank.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if (!info.Exists) {
            sw = info.CreateText();
        } else {
            sw = info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// Stores the state that ReadPlayerWarProp reads back, using the same serialize, encrypt,
    /// delete and rewrite steps as the other Record methods.
    /// </summary>
    public static void RecordPlayerWarProp(PlayerWarProp p) {
        string json = JsonUtility.ToJson(p);
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("playerWarPropList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if (!info.Exists) {
            sw = info.CreateText();
        } else {
            sw = info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的RoleBaseJson里面的数据
    public static void RecordPlayerInfoRole(RoleBaseJson role) {
        // This player copy of RoleBaseList.json lives under persistentDataPath and is read by
        // ReadPlayerInfoRole. It is separate from the base file in streamingAssets that
        // ReadRoleBaseJson loads.
        string json = JsonUtility.ToJson(role);
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("RoleBaseList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的GunJson里面的数据
    public static void RecordPlayerInfoGun(GunJson gun){
        string json = JsonUtility.ToJson(gun);
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("GunList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的HpJson里面的数据
    public static void RecordPlayerInfoHp(HpBase hp){
        string json = JsonUtility.ToJson(hp);
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("HpBaseList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的PropJson里面的数据
    public static void RecordPlayerInfoProp(PropJson prop){
        // This overload and the PlayerPropJson one share a name, and the compiler picks between
        // them by argument type. This one writes PropList.json.
        string json = JsonUtility.ToJson(prop);
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("PropList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的PropJson里面的数据
    public static void RecordPlayerInfoProp(PlayerPropJson prop){
        // Written to playerPropList.json, the file that ReadPlayerInfoProp reads.
        string json = JsonUtility.ToJson(prop);
        json = StringEncryption.EncryptDES(json, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("playerPropList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的FlyGunJson里面的数据
    public static void RecordPlayerInfoFlyGun(PlayerFlyGunJson json){
        // Here the parameter is the object itself and json_data holds its serialized text.
        string json_data = JsonUtility.ToJson(json);
        json_data = StringEncryption.EncryptDES(json_data, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("playerFlyGunList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json_data);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的TaskImJson里面的数据
    public static void RecordPlayerInfoTaskIm(PlayerTaskImJson json){
        // Writes the file that ReadPlayerInfoTaskIm reads.
        string json_data = JsonUtility.ToJson(json);
        json_data = StringEncryption.EncryptDES(json_data, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("playerTaskImList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json_data);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的TaskOmJson里面的数据
    public static void RecordPlayerInfoTaskOm(PlayerTaskOmJson json){
        string json_data = JsonUtility.ToJson(json);
        json_data = StringEncryption.EncryptDES(json_data, "ZTdkNTNm");
        string filePath = Utils.GetRecordPlayerInfoFullPath("playerTaskOmList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json_data);
        sw.Close();
        sw.Dispose();
    }

    //记录玩家的MainTaskJson里面的数据
    public static void RecordPlayerInfoMainTask(PlayerMainTaskJson json){
        string json_data = JsonUtility.ToJson(json);
        json_data = StringEncryption.EncryptDES(json_data, "ZTdkNTNm");
        // As with every Record method here, the write happens synchronously on the calling thread,
        // unlike the coroutine-based reads.
        string filePath = Utils.GetRecordPlayerInfoFullPath("playerMainTaskList.json");
        FileInfo info = new FileInfo(filePath);
        info.Delete();
        StreamWriter sw;
        if(!info.Exists){
            sw=info.CreateText();
        }else{
            sw=info.AppendText();
        }
        sw.Write(json_data);
        sw.Close();
        sw.Dispose();
    }
}
