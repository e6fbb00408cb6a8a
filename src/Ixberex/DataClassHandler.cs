/*
 * Keeps one static instance of the save type T in a JSON file named after the type under
 * persistentDataPath. Load deserializes that file, or creates fresh data through InitWithEmptyData
 * when no file exists. Save writes only when the DataDirtyRecorder is dirty or a force is given,
 * then clears the flag. EnableAutoSave hands Save to a new DataAutoSaver, which drives the timing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 存档处理：从 persistentDataPath 下的文件读取数据（没有则建立默认数据），修改后自动保存；只保存公有字段
    /// </summary>
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        /// <summary>
        /// Static fields are per closed generic type, so each T keeps its own data, shared by all
        /// code using that handler.
        /// </summary>
        protected static T m_Data;

        private static readonly JsonSerializerOptions s_Options = CreateOptions();

        protected static string dataFilePath
        {
            // Example: a type named PlayerData maps to PlayerData.json in persistentDataPath.
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        public static void Load()
        {
            string path = dataFilePath;
            if (File.Exists(path))
            {
                m_Data = JsonSerializer.Deserialize<T>(File.ReadAllText(path), s_Options);
                // Only loaded data gets OnDataLoadFinish. Fresh data gets InitWithEmptyData
                // instead.
                m_Data.OnDataLoadFinish();
            }
            else
            {
                m_Data = new T();
                m_Data.InitWithEmptyData();
            }
        }

        /// <summary>
        /// Writes the data when it changed since the last write, or always when forced.
        /// </summary>
        public static void Save(bool force = false)
        {
            // Before Load has run there is nothing to write.
            if (m_Data == null)
            {
                return;
            }
            DataDirtyRecorder recorder = m_Data.GetDirtyRecorder();
            // Data without a recorder is written only when the save is forced.
            if (!force && (recorder == null || !recorder.isDirty))
            {
                return;
            }
            File.WriteAllText(dataFilePath, JsonSerializer.Serialize(m_Data, s_Options));
            if (recorder != null)
            {
                recorder.ClearDirty();
            }
        }

        /// <summary>
        /// Saves changed data once a second, and all of it when the app pauses or quits.
        /// </summary>
        protected static void EnableAutoSave()
        {
            GameObject go = new GameObject("DataAutoSaver_" + typeof(T).Name);
            // The method group binds Save(bool) to the Action<bool>, so the saver's flag becomes
            // the force argument.
            go.AddComponent<DataAutoSaver>().onSave = Save;
        }

        /// <summary>
        /// Public fields only, as the records keep in public fields what must be saved; an EInt is
        /// written as its number.
        /// </summary>
        private static JsonSerializerOptions CreateOptions()
        {
            JsonSerializerOptions options = new JsonSerializerOptions();
            // Fields must be enabled explicitly because System.Text.Json serializes only
            // properties by default.
            options.IncludeFields = true;
            options.Converters.Add(new EIntConverter());
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object)
                {
                    return;
                }
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                {
                    // Every member backed by a property is dropped, leaving only the public
                    // fields. The loop walks backward so each removal does not shift the indexes
                    // still to be checked.
                    if (info.Properties[i].AttributeProvider is PropertyInfo)
                    {
                        info.Properties.RemoveAt(i);
                    }
                }
            });
            options.TypeInfoResolver = resolver;
            return options;
        }

        private class EIntConverter : JsonConverter<EInt>
        {
            public override EInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The int result uses the implicit int-to-EInt conversion. A token that is not an
                // integer makes GetInt32 throw.
                return reader.GetInt32();
            }

            public override void Write(Utf8JsonWriter writer, EInt value, JsonSerializerOptions options)
            {
                // The implicit EInt-to-int conversion selects the int overload, so the file holds
                // a plain number.
                writer.WriteNumberValue(value);
            }
        }
    }
}
