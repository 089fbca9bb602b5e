// Stand-in for the Unity engine (UnityEngine): AssetBundle, whose assets are blank placeholders named as asked.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// A file that exists loads; otherwise null.
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileName(path);
			return bundle;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		// A GameObject for a GameObject (or Object) request, else a blank instance of the asked type; the same one each time.
		public Object Load(string name, Type type)
		{
			string key = type.FullName + ":" + name;
			Object asset;
			if (!assets.TryGetValue(key, out asset))
			{
				if (type == typeof(GameObject) || type == typeof(Object))
				{
					asset = GameObject.Asset(name);
				}
				else if (type == typeof(Texture2D))
				{
					asset = new Texture2D(2, 2);
				}
				else
				{
					asset = (Object)Activator.CreateInstance(type, true);
				}
				asset.name = name;
				assets[key] = asset;
			}
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in assets.Values)
				{
					asset.destroyed = true;
				}
			}
			assets.Clear();
		}
	}
}
