/*
 * A Dictionary that XmlSerializer can write and read through IXmlSerializable. Each entry is
 * written inside the owner's element as a SerializableDictionary element holding a key element and
 * a value element. Each of those holds the key or value serialized by its own XmlSerializer.
 * ReadXml walks the same layout in the same order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using System.Security.Cryptography;


[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{

    public void WriteXml(XmlWriter write)
    {
        XmlSerializer serializerKey = new XmlSerializer(typeof(TKey));
        XmlSerializer serializerValue = new XmlSerializer(typeof(TValue));


        foreach (KeyValuePair<TKey, TValue> kvp in this)
        {
            write.WriteStartElement("SerializableDictionary");
            write.WriteStartElement("key");
            serializerKey.Serialize(write, kvp.Key);
            write.WriteEndElement();
            write.WriteStartElement("value");
            serializerValue.Serialize(write, kvp.Value);
            write.WriteEndElement();
            write.WriteEndElement();
        }
    }
    public void ReadXml(XmlReader reader)
    {
        // A self-closing owner element has no entries. Reading past it and returning keeps the
        // reader positioned correctly for the caller.
        bool wasEmpty = reader.IsEmptyElement;
        reader.Read();
        if (wasEmpty)
            return;
        XmlSerializer serializerKey = new XmlSerializer(typeof(TKey));
        XmlSerializer serializerValue = new XmlSerializer(typeof(TValue));
        // Entries are read until the owner's closing tag. MoveToContent at the end of each pass
        // skips whitespace so the check sees the next real node.
        while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
        {
            reader.ReadStartElement("SerializableDictionary");
            reader.ReadStartElement("key");
            TKey key = (TKey)serializerKey.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadStartElement("value");
            TValue value = (TValue)serializerValue.Deserialize(reader);
            reader.ReadEndElement();
            reader.ReadEndElement();
            // Add throws if the XML holds the same key twice.
            Add(key, value);
            reader.MoveToContent();
        }
        // Consumes the owner's closing tag, leaving the reader just after this element as
        // XmlSerializer expects.
        reader.ReadEndElement();
    }
    public XmlSchema GetSchema()
    {
        return null;
    }

}
