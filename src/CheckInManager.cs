/*
 * Loads the player's check-in record at Awake through StreamFile. When no saved record exists, it
 * creates one with id -1 and saves it straight away. GetCheckInJson hands out that shared record.
 * RecordCheckInData saves the record it is given, or the shared one when passed null.
 */
using UnityEngine;

public class CheckInManager : MonoBehaviour {

    static CheckInManager instance = null;
    private CheckInJson checkInJson;

    public static CheckInManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(CheckInManager)) as CheckInManager;
        }
        return instance;
    }
    private void Awake()
    {
        instance = null;
        instance = GetComponent<CheckInManager>();
        ReadCheckIn();
    }

    private void ReadCheckIn()
    {
         StreamFile.ReadPlayerCheckIn(this, s =>
         {
             var jsonString = s;
             // A null string means nothing was saved yet, so a fresh record marked with id -1 is
             // written back at once.
             if (jsonString == null)
             {
                 checkInJson = new CheckInJson();
                 checkInJson.id = -1;
                 RecordCheckInData(checkInJson);
             }
             else
             {
                 checkInJson = JsonUtility.FromJson<CheckInJson>(jsonString);
             }
         });

    }

    public void RecordCheckInData(CheckInJson json)
    {
        if (json == null)
        {
            json = checkInJson;
        }
        StreamFile.RecordCheckIn(json);
    }
    public CheckInJson GetCheckInJson()
    {
        return checkInJson;
    }
}
