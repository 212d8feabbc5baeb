/*
 * Serializes one type by walking all its instance fields, public and non-public, each through a
 * SerializerElement built once in the constructor. Read and Write visit the elements in the same
 * list order, so both sides must describe the same type for the bytes to line up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ServerLibrary.Packets
{
	public class CustomSerializer
	{
		private readonly Type				m_type;
		private readonly List<SerializerElement>	m_elements = new List<SerializerElement>();

		public CustomSerializer(Type type)
		{
			m_type = type;

			// Class types need a public parameterless constructor for Activator.CreateInstance; if
			// one is missing, construction logs and throws at once rather than on the first Read.
			// Value types skip the check.
			if (m_type.IsClass)
			{
				ConstructorInfo constructInfo = m_type.GetConstructor(Type.EmptyTypes);
				if (constructInfo == null)
				{
					var message = string.Format("Type {0} does not have default constructor", m_type.Name);
					Debug.LogError(message);

					throw new Exception(message);
				}
			}

			FieldInfo[] fieldInfos = m_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			foreach (FieldInfo fieldInfo in fieldInfos)
			{
				var element = new SerializerElement(fieldInfo);
				m_elements.Add(element);
			}
		}

		private object CreateInstance()
		{
			return Activator.CreateInstance(m_type);
		}

		public object Read(Reader reader)
		{
			object obj = CreateInstance();

			foreach (SerializerElement element in m_elements)
			{
				element.Read(obj, reader);
			}

			return obj;
		}

		public void Write(object obj, Writer writer)
		{
			foreach (SerializerElement element in m_elements)
			{
				element.Write(obj, writer);
			}
		}
	}
}
