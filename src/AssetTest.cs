/*
 * Loads an AssetBundle from the path that Utils builds for "War/gun_101_1". It then loads the
 * asset "gun_101_1" from that bundle asynchronously and shows it as a sprite on this object's
 * SpriteRenderer. Start sets the path and launches the Load coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetTest : MonoBehaviour
{

    string path;
    AssetBundle assetBundle;


    // Use this for initialization
    void Start()
    {
        path = Utils.GetAssetFullPath("War/gun_101_1");
        StartCoroutine(Load());
    }

    // Update is called once per frame
    void Update()
    {

    }


    public IEnumerator Load()
    {
        // The using block disposes the WWW after the coroutine runs past it, but the bundle stays
        // loaded in the assetBundle field because nothing here unloads it.
        using (WWW www = new WWW(path))
        {
            yield return www;
            if (www.isDone)
            {
                assetBundle = www.assetBundle;
                // typeof(System.Object) matches an asset of any type with this name, so the cast
                // on the texture line throws InvalidCastException if the asset is not a Texture2D.
                AssetBundleRequest request = assetBundle.LoadAssetAsync("gun_101_1", typeof(System.Object));
                while (!request.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (request.isDone)
                {
                    Texture2D texture = (Texture2D)request.asset;
                    // The rect covers the whole texture, and the pivot (0.5, 0.5) puts the
                    // sprite's origin at its centre.
                    Sprite image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    GetComponent<SpriteRenderer>().sprite = image;
                }

            }
        }
    }
}
