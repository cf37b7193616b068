/*
 * Serializable shop item: name, icon, prop count text, and a price type with its value.
 */
using UnityEngine;

[System.Serializable]
public class Shop
{
    public int ShopId;
    public int ShopType;
    public string ShopName;
    public string ShopIcon;
    public string ShopPropNum;
    public int ShopValueType;
    public float ShopValue;
  


}
