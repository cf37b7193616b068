// Part of the stand-in for the Unity engine: AssetBundle (none can be loaded here, see WWW.assetBundle).
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest();
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get { return null; } }
    }
}
