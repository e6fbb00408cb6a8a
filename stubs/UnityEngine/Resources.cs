// Stand-in for UnityEngine.Resources: a file under Resources/ (beside the program) is found by
// its path without extension; otherwise a prefab path gives a blank placeholder prefab named
// after the path's last part, carrying the MonoBehaviour class of that exact name if there is one.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static string RootFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Loaded.TryGetValue(key, out cached) && cached)
            {
                return cached;
            }
            Object result = LoadFile(path, type);
            if (result == null && (type == typeof(Object) || type == typeof(GameObject)))
            {
                result = Prefabs.BlankPrefab(LastPart(path));
            }
            if (result != null)
            {
                s_Loaded[key] = result;
            }
            return result;
        }

        private static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        private static Object LoadFile(string path, Type type)
        {
            string full = Path.Combine(RootFolder, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, fileName + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != fileName)
                {
                    continue;
                }
                Object asset = MakeAsset(file, type);
                if (asset != null)
                {
                    asset.name = fileName;
                    return asset;
                }
            }
            return null;
        }

        /// <summary>
        /// The file's extension gives the asset: an image is a Texture2D (or a Sprite when one is
        /// asked for), a sound an AudioClip, anything else a TextAsset. Null when that is not
        /// the type asked for.
        /// </summary>
        private static Object MakeAsset(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (ext == ".png" || ext == ".jpg")
            {
                asset = type == typeof(Sprite) ? (Object)new Sprite() : new Texture2D();
            }
            else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3")
            {
                asset = new AudioClip();
            }
            else
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void UnloadAll()
        {
            s_Loaded.Clear();
        }
    }
}
