/*
 * Records one check-in into a fresh temporary save folder, checks the file on disk is not plain
 * JSON, then reads it back through a callback after one engine step and compares every field.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    class Reader : MonoBehaviour { }

    [Fact]
    public void RecordThenReadRoundTripsThroughDes()
    {
        Engine.Reset();
        Engine.PersistentDataPath = Directory.CreateTempSubdirectory("save").FullName;
        Utils.CheckFolders("Android/CheckIn.json");
        StreamFile.RecordCheckIn(new CheckInJson { id = 3, propid = 6002, num = 40, time = 1234567 });

        string onDisk = File.ReadAllText(Path.Combine(Engine.PersistentDataPath, "Android", "CheckIn.json"));
        // A field name absent from the file shows the record was stored encrypted, not as raw
        // JSON.
        Assert.DoesNotContain("propid", onDisk);

        string read = null;
        StreamFile.ReadPlayerCheckIn(new GameObject("reader").AddComponent<Reader>(), s => read = s);
        // The step lets the read started above run its callback before the result is parsed.
        Engine.Step();
        CheckInJson back = JsonUtility.FromJson<CheckInJson>(read);
        Assert.Equal((3, 6002, 40, 1234567L), (back.id, back.propid, back.num, back.time));
    }
}
