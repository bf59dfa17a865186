/*
 * Saves and loads objects as XML through XmlSerializer or as binary through BinaryFormatter, using
 * files, byte arrays or Resources text assets. Every method catches all exceptions, logs them with
 * Debug.LogError and returns default(T) or null instead of throwing, so callers must check
 * results. Each binary method first sets the MONO_REFLECTION_SERIALIZER variable and installs
 * VersionDeserializationBinder, which resolves stored type names against the executing assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class DataSerializer
{
    public static void SerializeXmlToFile<T>(T dataObject, string dataFilePath)
    {
        try
        {
            // Serialized in memory first, so a failure leaves the file as it was.
            MemoryStream memoryStream = new MemoryStream();
            // Disposing the writer flushes it into memoryStream and closes it; ToArray still works
            // on a closed MemoryStream, so it can be read after the block.
            using (StreamWriter serializationStream = new StreamWriter(memoryStream))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(serializationStream, dataObject);
            }
            // Creates the file or overwrites an existing one.
            File.WriteAllBytes(dataFilePath, memoryStream.ToArray());
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
    }

    /// <summary>
    /// The path is relative to a Resources folder and has no extension; a missing asset returns
    /// default(T) without logging anything.
    /// </summary>
    public static T DeserializeXmlInResources<T>(string dataFileInResources)
    {
        T dataObject = default(T);

        TextAsset xmlTextAsset = Resources.Load<TextAsset>(dataFileInResources);
        if (xmlTextAsset != null)
        {
            dataObject = DeserializeXml<T>(xmlTextAsset.text);
        }
        return dataObject;
    }

    public static T DeserializeXml<T>(string xmlContent)
    {
        T dataObject = default(T);

        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Stops the document from fetching external DTDs or entities while it parses.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xmlContent);
            XmlReader xmlReader = new XmlNodeReader(xmlDocument);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            object dataObjectValue = serializer.Deserialize(xmlReader);
            // A null result from the serializer leaves dataObject at default(T).
            if (dataObjectValue != null)
            {
                dataObject = (T)dataObjectValue;
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
        return dataObject;
    }

    public static T DeserializeXmlFromFile<T>(string dataFilePath)
    {
        T dataObject = default(T);

        try
        {
            // FileMode.Open throws on a missing file; the exception is caught and default(T) is
            // returned.
            using (FileStream fileStream = new FileStream(dataFilePath, FileMode.Open))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                object dataObjectValue = serializer.Deserialize(fileStream);
                if (dataObjectValue != null)
                {
                    dataObject = (T)dataObjectValue;
                }
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
        return dataObject;
    }

    public static void SerializeBinaryData(object dataObject, string dataFilePath)
    {
        try
        {
            EnableMonoReflectionSerializer();

            // FileMode.Create truncates an existing file before writing, so the old contents are
            // gone before serialization starts, unlike in the XML save.
            using (FileStream fileStream = new FileStream(dataFilePath, FileMode.Create))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Binder = new VersionDeserializationBinder();
                binaryFormatter.Serialize(fileStream, dataObject);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
    }

    public static byte[] SerializeBinaryData(object dataObject)
    {
        try
        {
            EnableMonoReflectionSerializer();

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Binder = new VersionDeserializationBinder();
                binaryFormatter.Serialize(memoryStream, dataObject);
                memoryStream.Flush();
                // Copies the buffer before the stream is disposed; any failure returns null
                // instead.
                return memoryStream.ToArray();
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
            return null;
        }
    }

    public static object DeserializeBinaryData(string dataFilePath)
    {
        try
        {
            EnableMonoReflectionSerializer();

            using (FileStream fileStream = new FileStream(dataFilePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Binder = new VersionDeserializationBinder();
                // Returns an untyped object; callers cast it to the type they saved.
                return binaryFormatter.Deserialize(fileStream);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
        return null;
    }

    /// <summary>
    /// A null array makes the MemoryStream constructor throw; the exception is caught, so null
    /// comes back.
    /// </summary>
    public static object DeserializeBinaryData(byte[] data)
    {
        try
        {
            EnableMonoReflectionSerializer();

            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Binder = new VersionDeserializationBinder();
                return binaryFormatter.Deserialize(memoryStream);
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception);
        }
        return null;
    }

    /// <summary>
    /// Sets a process-wide variable, so repeating it on every call has no further effect.
    /// </summary>
    private static void EnableMonoReflectionSerializer()
    {
        // Set the environment variable MONO_REFLECTION_SERIALIZER to yes
        // to enable serialization/deserialization through reflection
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }
}

/// <summary>
/// Serialization binder for application version changes
/// because we are storing our serializable classes on disk and
/// we want existing installs to still load the data even
/// after a new update is applied.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{
    /// <summary>
    /// Drops the assembly name recorded in the data, including its version, and looks the type up
    /// in the assembly holding this code. Type.GetType returns null when the type is not found
    /// there, and empty names also return null; either way the formatter falls back to its own
    /// lookup using the recorded names.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            assemblyName = Assembly.GetExecutingAssembly().FullName;
            Type typeToDeserialize = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            return typeToDeserialize;
        }
        return null;
    }
}
