/*
 * Turns a class instance into an XML string and back with XmlSerializer; data written by DumpXML
 * is read by LoadXML for the same type.
 */
using UnityEngine;

using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class UniversalSerializer
{
    public static string DumpXML<T>(T data) where T : class
    {
        /*  Declare the serializer.  */
        XmlSerializer serializer = new XmlSerializer(typeof(T));

        /*  Create a string writer to save it to.  */
        using(var writer = new StringWriter())
        {
            serializer.Serialize(writer, data);
            return writer.ToString();
        }
    }

    public static T LoadXML<T>(string content) where T : class
    {
        /*  Declare the serializer.  */
        XmlSerializer serializer = new XmlSerializer(typeof(T));

        XmlReaderSettings settings = new XmlReaderSettings();
        // The reader refuses DTDs and has no resolver, so content cannot pull in outside entities
        // or files.
        settings.ProhibitDtd = true;
        settings.XmlResolver = null;

        using (var reader = XmlReader.Create(new StringReader(content), settings))
        {
            return serializer.Deserialize(reader) as T;
        }
    }
}
