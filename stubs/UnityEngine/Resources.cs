// Part of the stand-in for the Unity engine: Resources (prefabs from the host's Engine.Prefabs, blank art).
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // One asset per path and type, made on first use: a prefab (a blank object if the host has none
        // for the path), or blank art named after the last part of the path.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            bool prefab = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
            string key = (prefab ? "GameObject" : type.FullName) + ":" + path;
            Object asset;
            if (!Engine.resources.TryGetValue(key, out asset) || asset == null)
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (prefab) asset = Engine.BuildPrefab(path);
                else if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
                else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(100, 100);
                else
                {
                    try { asset = (Object)Activator.CreateInstance(type, true); }
                    catch (Exception) { return null; }
                }
                if (!prefab)
                    asset.name = name;
                Engine.resources[key] = asset;
            }
            if (typeof(Component).IsAssignableFrom(type))
                return ((GameObject)asset).GetComponent(type);
            return asset;
        }

        // The sprites the host names for the folder, in its order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string[] names;
            if (!Engine.SpriteFolders.TryGetValue(path, out names))
                return new T[0];
            return names.Select(n => Load(path + "/" + n, typeof(T)) as T).Where(a => a != null).ToArray();
        }
    }
}
