/*
 * Model of a file search response: Root holds a success flag, a list of matched text chunks and
 * request metadata. Each ChunkItem describes one fragment with its file and folder identifiers and
 * several ranking scores. The JsonIgnore properties are read-only views over the deserialized
 * fields and are left out of serialization. Metadata and FileMetadata re-parse their raw JSON into
 * a new Hashtable on every read, so edits to a returned table are not kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BasicClasses
{
    [Serializable]
    public class v1_files_search
    {
        /// <summary>
        /// корневой объект
        /// </summary>
        [Serializable]
        public class Root
        {
            /// <summary>
            /// Запрос успешен
            /// </summary>
            public bool success { get; set; }
            /// <summary>
            /// Список
            /// </summary>
            public List<ChunkItem> data { get; set; }
            /// <summary>
            /// Технические метаданные
            /// </summary>
            public RequestMeta request_meta { get; set; }
        }
        /// <summary>
        /// Технические метаданные
        /// </summary>
        [Serializable]
        public class RequestMeta
        {
            /// <summary>
            /// Метод
            /// </summary>
            public string method { get; set; }
            /// <summary>
            /// Путь к серверу 
            /// </summary>
            public string path { get; set; }
            /// <summary>
            /// Дата и время
            /// </summary>
            public DateTime datetime { get; set; }
        }
        /// <summary>
        /// элемент списка
        /// </summary>
        [Serializable]
        public class ChunkItem
        {
            /// <summary>
            /// Идентификатор файла
            /// </summary>
            public int file_id { get; set; }
            /// <summary>
            /// Typed as object, so any JSON value, including null, binds here without failing
            /// deserialization.
            /// </summary>
            public object? document_id { get; set; }
            /// <summary>
            /// Текст фрагмента файла
            /// </summary>
            public string text_chunk { get; set; }
            /// <summary>
            /// guid файла
            /// </summary>
            public string file_guid { get; set; }
            /// <summary>
            /// guid папки
            /// </summary>
            public string folder_guid { get; set; }
            /// <summary>
            /// Имя файла
            /// </summary>
            public string file_name { get; set; }
            public string file_path { get; set; }
            /// <summary>
            /// Json строка
            /// </summary>
            public List<object> metadata_file { get; set; }
            /// <summary>
            /// Json строка
            /// </summary>
            [JsonProperty("metadata")] public object? _metadata { get; set; }
            public double score { get; set; }
            public double vector_distance { get; set; }
            /// <summary>
            /// Declared as object rather than double, so the raw JSON value is kept whatever its
            /// type.
            /// </summary>
            public object bm25_score { get; set; }
            public double rerank_score { get; set; }
            public double rerank_score_normalized { get; set; }
            public bool rerank_applied { get; set; }
            public object rerank_skip_reason { get; set; }
            /// <summary>
            /// Alias of text_chunk under a uniform name; FileGUID and FolderGUID below do the same
            /// for the GUID fields.
            /// </summary>
            [JsonIgnore] public string Text { get { return text_chunk; } }
            [JsonIgnore] public string FileGUID { get { return file_guid; } }
            [JsonIgnore] public string FolderGUID { get { return folder_guid; } }
            /// <summary>
            /// Json строка преобразованная в Hashtable
            /// </summary>
            [JsonIgnore] public Hashtable Metadata { get { if(this._metadata != null) return JsonConvert.DeserializeObject<Hashtable>($"{this._metadata}"); return new Hashtable(); } }
            /// <summary>
            /// Merges all metadata_file entries into one table, each turned back into JSON text and
            /// parsed; null entries add nothing and later keys overwrite earlier ones, so
            /// [{"a":1},{"a":2,"b":3}] gives a=2, b=3. Returns an empty table when the list is
            /// null.
            /// </summary>
            [JsonIgnore] public Hashtable FileMetadata { get { if (this.metadata_file != null) { var result = new Hashtable(); foreach (var item in this.metadata_file) foreach (DictionaryEntry entry in (item != null ? JsonConvert.DeserializeObject<Hashtable>($"{item}") : null) ?? new Hashtable()) result[entry.Key] = entry.Value; return result; } return new Hashtable(); } }
            /// <summary>
            /// Alias of vector_distance.
            /// </summary>
            [JsonIgnore] public double Distance { get { return this.vector_distance; } }
            /// <summary>
            /// Returns text_chunk, so a chunk without text yields null.
            /// </summary>
            public override string ToString()
            {
                return this.Text;
            }
        }
        public class Metadata
        {
        }
    }

}
