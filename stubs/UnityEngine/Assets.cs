// Stand-in for the Unity engine's assets and Resources.Load (TextAsset, Sprite, Texture, Texture2D, Font, AudioClip): plain, for running the game's code without the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text { get { return new StreamReader(new MemoryStream(data), true).ReadToEnd(); } }
        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    /// <summary>Art is not drawn here: these are blank placeholders that carry a name.</summary>
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    /// <summary>
    /// Reads the folder "Resources" next to the running assembly (the build copies src/Resources there).
    /// A path is relative to it, without extension. Text files (.txt, .json, ...) come back as TextAsset.
    /// Art asked for by its type (Sprite, Texture, Font, AudioClip) comes back as a blank placeholder
    /// named after the path, whether or not a file exists; asked for without a type, art comes back
    /// only when a file of that name exists, its kind told by the extension. Anything else is null,
    /// as the engine answers for a missing asset. The same path gives back the same object.
    /// </summary>
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Type> ArtExtensions = new Dictionary<string, Type>
        {
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".jpeg", typeof(Texture2D) },
            { ".wav", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) },
            { ".ttf", typeof(Font) }, { ".otf", typeof(Font) },
        };
        static readonly Type[] ArtTypes = { typeof(Texture), typeof(Texture2D), typeof(Sprite), typeof(Font), typeof(AudioClip) };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + (type == null ? "" : type.FullName);
            Object found;
            if (!loaded.TryGetValue(key, out found) || found == null)
            {
                found = Find(path, type);
                if (found != null)
                {
                    found.name = Path.GetFileName(path);
                    loaded[key] = found;
                }
            }
            return found;
        }

        static Object Find(string path, Type type)
        {
            string file = FileFor(path);
            string ext = file == null ? null : Path.GetExtension(file).ToLowerInvariant();
            bool isText = ext != null && TextExtensions.Contains(ext);

            if (type == null || type == typeof(Object))
            {
                if (isText) return new TextAsset(File.ReadAllBytes(file));
                Type art;
                return ext != null && ArtExtensions.TryGetValue(ext, out art) ? (Object)Activator.CreateInstance(art) : null;
            }
            if (type == typeof(TextAsset))
            {
                return isText ? new TextAsset(File.ReadAllBytes(file)) : null;
            }
            return ArtTypes.Contains(type) ? (Object)Activator.CreateInstance(type) : null;
        }

        static string FileFor(string path)
        {
            string full = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            return Directory.GetFiles(dir, name + ".*")
                .Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
        }
    }
}
