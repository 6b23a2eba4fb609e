/*
 * Saves objects as XML through an XmlSerializer for T. The object is written into an in-memory
 * UTF-8 stream, whose bytes become a string that the base class writes as text; reading reverses
 * these steps.
 */
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using System.Xml.Serialization;

namespace SaveData
{
	public class XMLReader : DataReader
	{
		public override void WriteData<T>(T t, string path)
		{
			string xml = SerializeObject<T>(t);

			CreateFile(xml, path);
		}

		public override bool ReadData<T>(string path, out T t)
		{
			string xml = null;
			t = default(T);
			if (LoadFile(path, out xml))
			{
				t = DeserializeObject<T>(xml);
			}
			// Returns true whenever the file was read; a malformed file makes Deserialize throw
			// instead of returning false.
			return xml != null;
		}

		public override void DeleteData(string path)
		{
			DeleteFile(path);
		}

		string UTF8ByteArrayToString(byte[] characters)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			return encoding.GetString(characters);
		}

		byte[] StringToUTF8ByteArray(string pXmlString)
		{
			UTF8Encoding encoding = new UTF8Encoding();
			return encoding.GetBytes(pXmlString);
		}

		string SerializeObject<T>(object pObject)
		{
			MemoryStream memoryStream = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
			serializer.Serialize(xmlTextWriter, pObject);
			// BaseStream is the same MemoryStream the writer was built on; ToArray copies
			// everything written, which is then decoded as UTF-8.
			memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
			return UTF8ByteArrayToString(memoryStream.ToArray());
		}

		T DeserializeObject<T>(string pXmlizedString)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
			XmlReaderSettings settings = new XmlReaderSettings();
			// A null XmlResolver stops the reader from fetching external DTDs or entities named in
			// the file.
			settings.XmlResolver = null;
			XmlReader xmlReader = XmlReader.Create(memoryStream, settings);
			return (T)serializer.Deserialize(xmlReader);
		}
	}
}
