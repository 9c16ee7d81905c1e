/*
 * Stand-in for Unity's assets: Resources.Load over the Resources folder beside the program
 * (.xml/.txt as TextAsset, .png as a blank Sprite of the picture's size), TextAsset, Sprite,
 * AudioClip, and AssetBundle read from a zip file whose entries are the assets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
    }

    // A blank picture: only its name and size are known, so the player can say what is shown.
    public class Sprite : Object
    {
        public Rect rect { get; }
        public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0, 0, width, height); }
        // Its size in world units, at Unity's default of 100 pixels a unit.
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            if (s_Loaded.TryGetValue(path, out Object o)) return o;
            string file = Path.Combine(Root, path);
            foreach (string ext in new[] { ".xml", ".txt" })
                if (File.Exists(file + ext)) o = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file + ext));
            if (o == null && File.Exists(file + ".png")) o = LoadPng(Path.GetFileName(path), File.ReadAllBytes(file + ".png"));
            if (o != null) s_Loaded[path] = o;
            return o;
        }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        static Sprite LoadPng(string name, byte[] png)
        {
            // The IHDR chunk holds the width and height as big-endian ints at bytes 16 and 20.
            int w = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            int h = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
            return new Sprite(name, w, h);
        }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            using (ZipArchive zip = ZipFile.OpenRead(path))
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.Name.Length == 0) continue;
                    using (var ms = new MemoryStream())
                    {
                        using (Stream s = e.Open()) s.CopyTo(ms);
                        bundle.m_Entries[Path.GetFileNameWithoutExtension(e.Name)] = ms.ToArray();
                    }
                }
            return bundle;
        }

        public bool Contains(string name) { return m_Entries.ContainsKey(name); }
        public T LoadAsset<T>(string name) where T : Object
        {
            if (!m_Entries.TryGetValue(name, out byte[] data)) return null;
            return new TextAsset(name, data) as T;
        }
    }
}
