using System;
using System.Collections.Generic;
using UnityEngine;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// Picks the ITypeIO for a declared field type, matching what the PacketWriter overload for that
	/// type writes: primitives as themselves, an enum as its underlying type, an array as its size
	/// and elements, a Vector3 as x, y, z, a packet as its own header, id and fields, and any other
	/// struct or class as its fields in declaration order.
	/// </summary>
	public static class TypeIOFactory
	{
		private static readonly Dictionary<Type, ITypeIO> s_typeIOs = new Dictionary<Type, ITypeIO>();

		static TypeIOFactory()
		{
			Add<bool>(r => r.ReadBoolean(), (w, v) => w.Write(v));
			Add<byte>(r => r.ReadByte(), (w, v) => w.Write(v));
			Add<sbyte>(r => r.ReadSByte(), (w, v) => w.Write(v));
			Add<short>(r => r.ReadInt16(), (w, v) => w.Write(v));
			Add<ushort>(r => r.ReadUInt16(), (w, v) => w.Write(v));
			Add<int>(r => r.ReadInt32(), (w, v) => w.Write(v));
			Add<long>(r => r.ReadInt64(), (w, v) => w.Write(v));
			Add<float>(r => r.ReadSingle(), (w, v) => w.Write(v));
			Add<string>(r => r.ReadString(), (w, v) => w.Write(v));
			Add<Vector3>(r => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()), (w, v) => { w.Write(v.x); w.Write(v.y); w.Write(v.z); });
		}

		public static ITypeIO Create(Type type)
		{
			lock (s_typeIOs)
			{
				ITypeIO typeIO;
				if (s_typeIOs.TryGetValue(type, out typeIO))
					return typeIO;

				if (type.IsEnum)
					typeIO = new EnumTypeIO(type, Create(Enum.GetUnderlyingType(type)));
				else if (type.IsArray)
					typeIO = new ArrayTypeIO(type.GetElementType(), Create(type.GetElementType()));
				else
					typeIO = new SerializerTypeIO(type);

				s_typeIOs.Add(type, typeIO);
				return typeIO;
			}
		}

		private static void Add<T>(Func<Reader, T> read, Action<Writer, T> write)
		{
			s_typeIOs.Add(typeof(T), new DelegateTypeIO<T>(read, write));
		}

		private class DelegateTypeIO<T> : ITypeIO
		{
			private readonly Func<Reader, T> m_read;
			private readonly Action<Writer, T> m_write;

			public DelegateTypeIO(Func<Reader, T> read, Action<Writer, T> write)
			{
				m_read = read;
				m_write = write;
			}

			public object Read(Reader reader)
			{
				return m_read(reader);
			}

			public void Write(Writer writer, object value)
			{
				m_write(writer, (T)value);
			}

			public Array CreateArray(int length)
			{
				return new T[length];
			}
		}

		private class EnumTypeIO : ITypeIO
		{
			private readonly Type m_type;
			private readonly ITypeIO m_underlying;

			public EnumTypeIO(Type type, ITypeIO underlying)
			{
				m_type = type;
				m_underlying = underlying;
			}

			public object Read(Reader reader)
			{
				return Enum.ToObject(m_type, m_underlying.Read(reader));
			}

			public void Write(Writer writer, object value)
			{
				m_underlying.Write(writer, Convert.ChangeType(value, Enum.GetUnderlyingType(m_type)));
			}

			public Array CreateArray(int length)
			{
				return Array.CreateInstance(m_type, length);
			}
		}

		/// <summary>
		/// The element IO is resolved once, when the array IO is built. A type may still hold an
		/// array of itself, since SerializerTypeIO looks up its fields only on first use.
		/// </summary>
		private class ArrayTypeIO : ITypeIO
		{
			private readonly Type m_elementType;
			private readonly ITypeIO m_elementIO;

			public ArrayTypeIO(Type elementType, ITypeIO elementIO)
			{
				m_elementType = elementType;
				m_elementIO = elementIO;
			}

			public object Read(Reader reader)
			{
				int length = reader.ReadArraySize();
				if (length < 0)
					return null;

				Array array = m_elementIO.CreateArray(length);
				for (int i = 0; i < length; ++i)
					array.SetValue(m_elementIO.Read(reader), i);

				return array;
			}

			public void Write(Writer writer, object value)
			{
				Array array = (Array)value;
				writer.WriteArraySize(array);
				if (array == null)
					return;

				foreach (object element in array)
					m_elementIO.Write(writer, element);
			}

			public Array CreateArray(int length)
			{
				return Array.CreateInstance(m_elementType.MakeArrayType(), length);
			}
		}

		/// <summary>
		/// Fields through CustomSerializer, built on first use. A packet nested as a field is framed
		/// like a whole packet, so its header and id come before its fields.
		/// </summary>
		private class SerializerTypeIO : ITypeIO
		{
			private readonly Type m_type;
			private readonly bool m_isPacket;
			private CustomSerializer m_serializer;

			public SerializerTypeIO(Type type)
			{
				m_type = type;
				m_isPacket = typeof(IPacket).IsAssignableFrom(type);
			}

			private CustomSerializer Serializer
			{
				get
				{
					if (m_serializer == null)
						m_serializer = new CustomSerializer(m_type);
					return m_serializer;
				}
			}

			public object Read(Reader reader)
			{
				if (m_isPacket)
				{
					reader.ReadInt32();
					reader.ReadInt16();
				}

				return Serializer.Read(reader);
			}

			public void Write(Writer writer, object value)
			{
				if (m_isPacket)
				{
					writer.ReserveHeaderSpace();
					writer.Write((short)((IPacket)value).ID);
				}

				Serializer.Write(value, writer);

				if (m_isPacket)
					writer.WriteHeader();
			}

			public Array CreateArray(int length)
			{
				return Array.CreateInstance(m_type, length);
			}
		}
	}
}
