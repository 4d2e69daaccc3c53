// Stand-in for the Unity engine's asset loading: reads the assets of a folder's *.json files (its
// subfolders too). A file holds one asset or an array of them:
//   { "type": "<full C# type name>", "name": "<asset name>", "fields": { "<field>": value, ... } }
// Fields are the serialized ones (public or [SerializeField]; an auto-property's backing field by
// the property's name). Values: JSON numbers, strings (enums by name), booleans; objects for
// [Serializable] classes and structs (Vector2/Vector3/Vector2Int as {"x":..,"y":..}); arrays for
// arrays and List<T>; a string for a reference to another asset by its name (also one defined
// later) and for an AK.Wwise.Event by event name; [[time, value], ...] for an AnimationCurve;
// {"table": .., "entry": ..} for a LocalizedString; a text or number for types with a TypeConverter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Localization;

namespace UnityEngine
{
    public class AssetLoader
    {
        private readonly List<Object> _assets = new List<Object>();

        public IReadOnlyList<Object> Assets => _assets;

        /// <summary>
        /// Creates every asset, then fills their fields, then sends Awake and OnEnable to the
        /// ScriptableObjects, as the engine does when it loads them.
        /// </summary>
        public static AssetLoader LoadAll(string p_folder)
        {
            var loader = new AssetLoader();
            var toFill = new List<(Object Asset, JObject Fields)>();
            foreach (string file in Directory.GetFiles(p_folder, "*.json", SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
            {
                JToken root = JToken.Parse(File.ReadAllText(file));
                foreach (JObject entry in root is JArray array ? array.Children<JObject>().ToArray() : new[] { (JObject)root })
                {
                    string typeName = (string)entry["type"];
                    Type type = FindType(typeName) ?? throw new InvalidDataException($"{file}: unknown asset type \"{typeName}\"");
                    var asset = (Object)SerializedFields.New(type);
                    asset.name = (string)entry["name"];
                    loader._assets.Add(asset);
                    toFill.Add((asset, entry["fields"] as JObject));
                }
            }
            foreach ((Object asset, JObject fields) in toFill)
            {
                if (fields != null)
                    loader.Fill(asset, fields);
                SerializedFields.FillDefaults(asset);
            }
            foreach ((Object asset, JObject _) in toFill)
            {
                (asset as ScriptableObject)?.SendLoaded();
            }
            return loader;
        }

        /// <summary>
        /// The asset of type T named p_name, or null.
        /// </summary>
        public T Get<T>(string p_name) where T : Object => (T)Find(p_name, typeof(T));

        public IEnumerable<T> GetAll<T>() => _assets.OfType<T>();

        private Object Find(string p_name, Type p_type) => _assets.Find(x => x.name == p_name && p_type.IsInstanceOfType(x));

        /// <summary>
        /// Looks in the loaded assemblies, then once more after loading what the assemblies built
        /// on these stand-ins reference (the game's assembly may not be loaded yet when the host
        /// starts loading).
        /// </summary>
        private static Type FindType(string p_name)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(p_name)).FirstOrDefault(x => x != null);
            if (type != null)
                return type;
            string stubs = typeof(AssetLoader).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName[] references = assembly.GetReferencedAssemblies();
                if (!references.Any(x => x.Name == stubs))
                    continue;
                foreach (AssemblyName reference in references) Assembly.Load(reference);
            }
            return AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(p_name)).FirstOrDefault(x => x != null);
        }

        private void Fill(object p_target, JObject p_fields)
        {
            Type type = p_target.GetType();
            foreach (JProperty property in p_fields.Properties())
            {
                FieldInfo field = SerializedFields.Of(type).FirstOrDefault(x => x.Name == property.Name || x.Name == $"<{property.Name}>k__BackingField")
                    ?? throw new InvalidDataException($"{type.FullName} has no serialized field \"{property.Name}\"");
                field.SetValue(p_target, Read(property.Value, field.FieldType));
            }
        }

        private object Read(JToken p_token, Type p_type)
        {
            if (p_token.Type == JTokenType.Null)
                return null;
            if (typeof(Object).IsAssignableFrom(p_type))
            {
                return Find((string)p_token, p_type) ?? throw new InvalidDataException($"No asset \"{p_token}\" of type {p_type.FullName}");
            }
            if (p_type == typeof(AnimationCurve))
                return new AnimationCurve(p_token.Select(x => new Keyframe((float)x[0], (float)x[1])).ToArray());
            if (p_type == typeof(LocalizedString))
                return new LocalizedString((string)p_token["table"], (string)p_token["entry"]);
            if (p_type == typeof(AK.Wwise.Event))
                return new AK.Wwise.Event((string)p_token);
            if (p_type.IsArray)
            {
                Type elementType = p_type.GetElementType();
                JToken[] items = p_token.Children().ToArray();
                Array array = Array.CreateInstance(elementType, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Read(items[i], elementType), i);
                return array;
            }
            if (SerializedFields.IsList(p_type))
            {
                var list = (IList)Activator.CreateInstance(p_type);
                foreach (JToken item in p_token) list.Add(Read(item, p_type.GetGenericArguments()[0]));
                return list;
            }
            if (p_token is JObject fields)
            {
                object value = SerializedFields.New(p_type);
                Fill(value, fields);
                return value;
            }
            TypeConverter converter = TypeDescriptor.GetConverter(p_type);
            if (p_token is JValue text && !p_type.IsPrimitive && !p_type.IsEnum && p_type != typeof(string) && converter.CanConvertFrom(text.Value.GetType()))
            {
                return converter.ConvertFrom(null, CultureInfo.InvariantCulture, text.Value);
            }
            return p_token.ToObject(p_type);
        }
    }
}
