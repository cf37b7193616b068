/*
 * Serializable record holding a single prop id.
 */
using UnityEngine;

[System.Serializable]
public class PlayerProp {

    public int PropId;
}
