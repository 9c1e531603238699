/*
 * Helpers that deserialize XML text into objects and copy a sequence into an ObservableCollection
 * for data binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace FentaLor
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Builds the serializer for T through the non-generic overload and casts its result.
        /// </summary>
        public static T XmlDeserializeFromString<T>(this string objectData)
        {
            return (T)XmlDeserializeFromString(objectData, typeof(T));
        }

        public static object XmlDeserializeFromString(this string objectData, System.Type type)
        {
            var serializer = new XmlSerializer(type);
            object result;

            using (TextReader reader = new StringReader(objectData))
            {
                result = serializer.Deserialize(reader);
            }

            return result;
        }

        /// <summary>
        /// Copies the items, in enumeration order, into a new collection; the source is enumerated
        /// once, and later changes to it are not reflected.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
        {
            var collection = new ObservableCollection<T>();
            foreach (var cur in enumerable)
            {
                collection.Add(cur);
            }
            return collection;
        }
    }
}
