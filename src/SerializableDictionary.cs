/*
 * A Dictionary that implements IXmlSerializable so XmlSerializer can write and read its entries.
 * WriteXml writes each pair as a SerializableDictionary element holding a key element and a value
 * element, each filled by an XmlSerializer for TKey or TValue. ReadXml reads that same layout
 * until the wrapping element closes and adds every pair. GetSchema returns null.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;

/// <summary>
/// 序列化字典 类
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
[Serializable]
[XmlRoot("SerializableDictionary")]
public class SerializableDictionary<TKey,TValue> : Dictionary<TKey,TValue> , IXmlSerializable
{
    #region IXmlSerializable Members
    public void WriteXml(System.Xml.XmlWriter write)
    {
        //把要序列化的key value 的类型进行序列化
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

        //遍历key,和value 进行序列化

        foreach(KeyValuePair<TKey,TValue> kv in this)
        {
            // Each entry element reuses the root's name, and ReadXml expects exactly this name.
            write.WriteStartElement("SerializableDictionary");

            write.WriteStartElement("key");
            keySerializer.Serialize(write,kv.Key);
            write.WriteEndElement();

            write.WriteStartElement("value");
            valueSerializer.Serialize(write , kv.Value);
            write.WriteEndElement();

            write.WriteEndElement();
        }
    }

    /// <summary>
    /// 反序列化 ，把XML文本转换为 类对象
    /// </summary>
    /// <param name="reader"></param>
    public void ReadXml(System.Xml.XmlReader reader)
    {
        // 从根元素向数据下移
        bool wasEmpty = reader.IsEmptyElement;
        // Read steps past the wrapping start tag, and for an empty element that single Read
        // consumes it entirely, so there is nothing left to read.
        reader.Read();
        if (wasEmpty)
            return;

        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        System.Xml.Serialization.XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

        // Entries are read until the wrapping element's end tag appears.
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

            // Add throws ArgumentException if the XML holds the same key twice.
            this.Add(key, value);

            // MoveToContent skips whitespace between entries so the loop test sees the next
            // element or the end tag.
            reader.MoveToContent();
        }
        // Consumes the wrapping end tag and leaves the reader positioned after the dictionary.
        reader.ReadEndElement();
    }

    public XmlSchema GetSchema()
    {
        return null;
    }
    #endregion
}
