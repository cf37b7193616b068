/*
 * Serializable wrapper holding a list of Shop items.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ShopJson {

    public List<Shop> ShopList;
}
