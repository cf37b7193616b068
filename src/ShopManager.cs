using UnityEngine;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ShopManager : MonoBehaviour {
	private static ShopManager instance = null;
	private List<Shop> shopList;

	public static ShopManager getInstance () {
		if (instance == null) {
			instance = FindObjectOfType (typeof(ShopManager)) as ShopManager;
		}
		return instance;
	}

	void Awake () {
		instance = null;
		instance = GetComponent<ShopManager> ();
		ReadShop ();
	}

	private void ReadShop () {
		StreamFile.ReadShop (this, (string str) => {
			ShopJson shopJson = JsonUtility.FromJson<ShopJson> (str);
			shopList = shopJson.ShopList;
		});
	}

	public Shop GetShopById (int id) {
		for (int i = 0; i < shopList.Count; i++) {
			if (id == shopList [i].ShopId) {
				return shopList [i];
			}
		}
		return null;
	}

}
