using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// 可序列化字典
/// </summary>
[Serializable]
[XmlRoot("SerializableDictionary")]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
    #region IXmlSerializable 成员

    /// <summary>
    /// 从对象构造XML表述
    /// </summary>
    public void WriteXml(XmlWriter write)
    {
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

        foreach (KeyValuePair<TKey, TValue> kv in this)
        {
            write.WriteStartElement("SerializableDictionary"); //element SerializableDictionary

            write.WriteStartElement("key");                    //element key
            keySerializer.Serialize(write, kv.Key);   //key value
            write.WriteEndElement();

            write.WriteStartElement("value");                  //element value
            valueSerializer.Serialize(write, kv.Value);
            write.WriteEndElement();

            write.WriteEndElement();
        }
    }

    /// <summary>
    /// 读取对象的XML表述
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        // An empty dictionary is written as a self-closing element: there is nothing more to read.
        bool isEmpty = reader.IsEmptyElement;
        //Move from 'Root'.
        reader.Read();
        if (isEmpty) return;

        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

        // Reads key/value pairs until the end tag of the dictionary.
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("SerializableDictionary");
            reader.ReadStartElement("key");
            TKey key = (TKey)keySerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadStartElement("value");
            TValue value = (TValue)valueSerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadEndElement();

            // A duplicate key in the XML makes Add throw.
            this.Add(key, value);

            // Skips whitespace between pairs so the loop sees the next element or the closing tag.
            reader.MoveToContent();
        }
        // Reads the dictionary's end tag, so that the members after it are read too.
        reader.ReadEndElement();
    }

    public XmlSchema GetSchema()
    {
        return null;
    }

    #endregion
}
