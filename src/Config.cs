/*
 * Reads and writes any XmlSerializer-compatible type as an XML file.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace FentaLor
{
    public class Config
    {
        public static T ReadConfig<T>(string path) where T : new()
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // This instance is replaced by the deserialized object; a missing file makes
            // FileStream throw before that happens.
            T result = new T();

            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                result = (T)serializer.Deserialize(fileStream);
            }

            return result;
        }

        /// <summary>
        /// StreamWriter creates the file or overwrites it. The method returns true once
        /// serialization completes, and any failure propagates as an exception.
        /// </summary>
        public static bool WriteConfig<T>(string path, T data)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (TextWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, data);
            }

            return true;
        }
    }
}
