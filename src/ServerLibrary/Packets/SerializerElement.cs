/*
 * Binds one reflected field to the reader-writer that TypeIOFactory picks for the field's type,
 * once at construction. Read stores a decoded value into that field of a given object, and Write
 * encodes the field's current value.
 */
using System.Reflection;


namespace ServerLibrary.Packets
{
	public class SerializerElement
	{
		private readonly FieldInfo	m_fieldInfo;
		private readonly ITypeIO	m_typeIO;

		public SerializerElement(FieldInfo fieldInfo)
		{
			m_fieldInfo = fieldInfo;
			var type = fieldInfo.FieldType;
			m_typeIO = TypeIOFactory.Create(type);
		}

		public void Read(object obj, Reader reader)
		{
			var value = m_typeIO.Read(reader);
			m_fieldInfo.SetValue(obj, value);
		}

		public void Write(object obj, Writer writer)
		{
			var value = m_fieldInfo.GetValue(obj);
			m_typeIO.Write(writer, value);
		}
	}
}
