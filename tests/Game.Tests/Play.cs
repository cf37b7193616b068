using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One run of the game through the host, on a save folder of its own. Boot(edit) first starts a new
/// game so that it writes its saves, changes the player's save with edit, and starts again on it.
/// </summary>
public class Play
{
    const string Key = "ZTdkNTNm";
    public readonly string Save = Directory.CreateTempSubdirectory("game").FullName;
    public GameHost Host;
    public string Printed = "";

    public static Play Boot(Action<Player> edit = null)
    {
        Play p = new Play();
        p.Host = new GameHost(p.Save);
        p.Do("wait 6");
        if (edit != null)
        {
            Player player = p.Player;
            edit(player);
            System.IO.File.WriteAllText(p.File("player.json"), JsonUtility.ToJson(player));
            p.Restart();
        }
        return p;
    }

    public void Restart()
    {
        Host = new GameHost(Save);
        Do("wait 6");
    }

    public string File(string name)
    {
        return Path.Combine(Save, "Android", name);
    }

    /// <summary>
    /// A save file other than player.json, which the game keeps in DES text (StreamFile's key).
    /// </summary>
    public T Read<T>(string name)
    {
        return JsonUtility.FromJson<T>(StringEncryption.DecryptDES(System.IO.File.ReadAllText(File(name)), Key));
    }

    /// <summary>
    /// Writes a save file as the game does: data's JSON (or data itself, a JSON text) in DES text.
    /// </summary>
    public void Write(string name, object data)
    {
        System.IO.File.WriteAllText(File(name), StringEncryption.EncryptDES(data as string ?? JsonUtility.ToJson(data), Key));
    }

    public Player Player
    {
        get { return JsonUtility.FromJson<Player>(System.IO.File.ReadAllText(File("player.json"))); }
    }

    public string Do(params string[] commands)
    {
        string printed = "";
        foreach (string c in commands)
            printed += Host.Do(c);
        Printed += printed;
        return printed;
    }

    public GameObject Find(string path)
    {
        return Host.Find(path);
    }

    public bool Shown(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    public string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }
}
