/*
 * A string-keyed bag of values that callers can reach either as dynamic members (obj.Name) or
 * through Get/Set/Has, which share the same dictionary. It serializes itself by writing each pair
 * as a SerializationInfo entry. toByteArray and toClass pair BinaryFormatter with GZip so that a
 * whole tree of entities, including lists of entities, becomes one compressed byte array and back.
 * Program.SaveDataPack uses this to write data.bin.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using System.Text;

namespace Garvebex.API
{
    [Serializable()]
    public class Entity : DynamicObject, ISerializable
    {
        /// <summary>
        /// The single store behind the dynamic members, Get/Set/Has, serialization and GetHash.
        /// </summary>
        IDictionary<string, object> values = new Dictionary<string, object>();

        public Entity()
        {

        }

        /// <summary>
        /// Rebuilds the dictionary from the entries GetObjectData wrote. Blank keys and null values
        /// are skipped, so a key set to null does not come back after a round trip.
        /// </summary>
        protected Entity(SerializationInfo info, StreamingContext ctx)
        {
            string strKey = String.Empty;
            object objValue = null;

            SerializationInfoEnumerator eEnum = info.GetEnumerator();
            while (eEnum.MoveNext())
            {
                SerializationEntry e = eEnum.Current;
                strKey = e.Name;
                objValue = e.Value;

                if (String.IsNullOrWhiteSpace(strKey) == true) continue;
                if (objValue == null) continue;

                this.values.Add(strKey, objValue);
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // On a missing key, TryGetValue leaves result null and the method still reports
            // success. Reading an unset dynamic member therefore yields null instead of throwing a
            // RuntimeBinderException.
            bool successful = values.TryGetValue(binder.Name, out result);
            if (successful == true) return true;

            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            values[binder.Name] = value;
            return true;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (KeyValuePair<String, Object> p in this.values)
            {
                info.AddValue(p.Key, p.Value);
            }
        }

        /// <summary>
        /// A missing key gives default(T), for example null or 0. A key holding another type throws
        /// InvalidCastException from the cast.
        /// </summary>
        public T Get<T>(String key)
        {
            if (this.values.ContainsKey(key))
                return (T)this.values[key];

            return default(T);
        }

        public void Set<T>(String key, T value)
        {
            if (this.values.ContainsKey(key))
                this.values[key] = value;
            else
                this.values.Add(key, value);
        }

        public Boolean Has(String key)
        {
            if (this.values.ContainsKey(key))
                return true;

            return false;
        }

        /// <summary>
        /// Builds one line per pair, such as "[Name12345]" for key Name whose value hashes to
        /// 12345. Any key spelled "hash" in any case is left out, so a hash stored on the entity
        /// doesn't feed into itself. Line order follows dictionary enumeration.
        /// </summary>
        public String GetHash()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<String, Object> p in this.values)
            {
                if (p.Key.Equals("hash", StringComparison.OrdinalIgnoreCase)) continue;

                sb.AppendLine(string.Format("[{0}{1}]", p.Key, p.Value.GetHashCode()));
            }
            return sb.ToString();
        }

        public static byte[] toByteArray(Entity entity)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                // The GZip stream must be disposed before ToArray so that its final compressed
                // block and trailer reach the MemoryStream. ToArray still works after the stream
                // is closed.
                using (var zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress))
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.TypeFormat = FormatterTypeStyle.TypesWhenNeeded;
                    binaryFormatter.Serialize(zip, entity);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Exact inverse of toByteArray. The input must be GZip-compressed BinaryFormatter output
        /// whose root is an Entity, or the cast throws.
        /// </summary>
        public static Entity toClass(byte[] arr)
        {
            using (var ms = new System.IO.MemoryStream(arr))
            {
                using (var zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    return (Entity)binaryFormatter.Deserialize(zip);
                }
            }
        }
    }
}
