using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class SerializableList<T> : List<T>
  , IXmlSerializable {

    public SerializableList() {
    }

    /// <summary>
    /// Each item is wrapped in its own "value" element inside a "SerializableList" element, which
    /// ReadXml expects back in the same shape.
    /// </summary>
    public void WriteXml(System.Xml.XmlWriter write) {
        var serializer = new XmlSerializer(typeof(T));

        write.WriteStartElement("SerializableList");
        foreach (var value in this) {
            write.WriteStartElement("value");
            serializer.Serialize(write, value);
            write.WriteEndElement();
        }
        write.WriteEndElement();
    }

    public void ReadXml(System.Xml.XmlReader reader) {
        // Steps past the wrapper element before reaching the inner "SerializableList" element.
        reader.Read();

        var serializer = new XmlSerializer(typeof(T));
        // An empty list's inner element is self-closing: it has no end tag of its own.
        bool isEmpty = reader.MoveToContent() == XmlNodeType.Element && reader.IsEmptyElement;
        reader.ReadStartElement("SerializableList");

        while (!isEmpty && reader.NodeType != XmlNodeType.EndElement) {
            reader.ReadStartElement("value");
            var value = (T)serializer.Deserialize(reader);
            reader.ReadEndElement();
            this.Add(value);
            // Skips whitespace so the loop sees the closing element and stops.
            reader.MoveToContent();
        }
        if (!isEmpty) reader.ReadEndElement();
        // Reads the wrapper's end tag, so that the members after the list are read too.
        reader.ReadEndElement();

    }

    public System.Xml.Schema.XmlSchema GetSchema() {
        return null;
    }
}
