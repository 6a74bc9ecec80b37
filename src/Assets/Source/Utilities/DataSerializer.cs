using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace Assets.Source.Utilities
{
    /// <summary>
    /// Saves and loads a single object to a file with BinaryFormatter. The object's type must be
    /// serializable for BinaryFormatter, and the read side must name the same type that was
    /// written.
    /// </summary>
    public static class DataSerializer
    {
        /// <summary>
        /// Save
        /// </summary>
        /// <param name="filePath">Path to save</param>
        /// <param name="objectToWrite">Save object</param>
        /// <param name="append">Update</param>
        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            // Create truncates any existing file. Append writes another serialized object after
            // those already in the file.
            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(stream, objectToWrite);
            }
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="filePath">Path to load</param>
        public static T ReadFromBinaryFile<T>(string filePath)
        {
            // FileMode.Open throws if the file does not exist.
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Deserializes only the first object in the stream, so objects appended later are
                // not read here. The cast throws if the stored object is not a T.
                return (T)binaryFormatter.Deserialize(stream);
            }
        }
    }
}
