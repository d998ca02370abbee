// Stand-in for UnityEngine.Resources: one cached object per path, from the host's prefabs or from
// Resources/<path>.json beside the program, whose "script" names the type and whose other
// properties overwrite the serialized fields of those names.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Casts the one object cached for the path, so a different type gives null, whereas Unity
        /// searches the assets at that path for one of type T.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            if (Engine.Resources.TryGetValue(path, out Object cached) && cached) return cached;
            if (!Engine.HostResources.TryGetValue(path, out Object asset)) asset = LoadJson(path);
            if (asset != null) Engine.Resources[path] = asset;
            return asset;
        }

        private static Object LoadJson(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            string script = doc.RootElement.GetProperty("script").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null);
            Object asset = typeof(Component).IsAssignableFrom(type)
                ? new GameObject(Path.GetFileName(path), null, false).AddComponent(type)
                : (Object)Activator.CreateInstance(type, true);
            if (asset is ScriptableObject) Engine.FillNulls(asset);
            asset.name = Path.GetFileName(path);
            Fill(asset, doc.RootElement);
            return asset;
        }

        private static void Fill(object target, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject().Where(p => p.Name != "script"))
            {
                FieldInfo f = Engine.SerializedFields(target.GetType()).First(f => f.Name == p.Name);
                f.SetValue(target, Read(p.Value, f.FieldType));
            }
        }

        private static object Read(JsonElement json, Type type)
        {
            if (type == typeof(string)) return json.GetString();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                var named = (Object)Activator.CreateInstance(type, true);
                named.name = json.GetProperty("name").GetString();
                return named;
            }
            if (type.IsArray)
            {
                object[] items = json.EnumerateArray().Select(e => Read(e, type.GetElementType())).ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            object value = Activator.CreateInstance(type, true);
            if (value is IList list)
            {
                foreach (JsonElement e in json.EnumerateArray()) list.Add(Read(e, type.GetGenericArguments()[0]));
                return list;
            }
            Engine.FillNulls(value);
            Fill(value, json);
            return value;
        }
    }
}
