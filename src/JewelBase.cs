using UnityEngine;

/// <summary>
/// Rock record filled from configuration data.
/// </summary>
[System.Serializable]
public class JewelBase {

    public int JewelId;
    public int JewelType;
    public string JewelName;
    public int JewelGroup;
    public int isBoss;
    public float JewelHp;
    public float JewelSpeed;
    public int JewelGunId;
    public float JewelIntegral;
    public string JewelODropId;
    public string JewelSDropId;
    public string JewelTDropId;

    public JewelBase() { }

    /// <summary>
    /// Copies each field, so damage to the copy never reaches the shared record.
    /// </summary>
    public JewelBase(JewelBase j)
    {
        this.JewelId = j.JewelId;
        this.JewelType = j.JewelType;
        this.JewelName = j.JewelName;
        this.JewelGroup = j.JewelGroup;
        this.isBoss = j.isBoss;
        this.JewelHp = j.JewelHp;
        this.JewelSpeed = j.JewelSpeed;
        this.JewelGunId = j.JewelGunId;
        this.JewelIntegral = j.JewelIntegral;
        this.JewelODropId = j.JewelODropId;
        this.JewelSDropId = j.JewelSDropId;
        this.JewelTDropId = j.JewelTDropId;
    }
}
