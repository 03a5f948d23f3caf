/*
 * Lets Unity store a class Type as a serializable string. Setting Type writes the full name plus
 * the short assembly name into _classRef. After Unity deserializes the object, that string is
 * resolved back with Type.GetType. Implicit conversions let the reference stand in for a Type or
 * for the stored string.
 */
using System;
using UnityEngine;

namespace TypeReferences
{
	[Serializable]
	public sealed class ClassTypeReference : ISerializationCallbackReceiver
	{
		[SerializeField] string _classRef;
		Type _type;

		public ClassTypeReference() {}

		public ClassTypeReference(string assemblyQualifiedClassName)
		{
			// Type.GetType returns null for a name it cannot resolve, which leaves the reference
			// empty.
			Type = string.IsNullOrEmpty(assemblyQualifiedClassName)
				? null
				: Type.GetType(assemblyQualifiedClassName);
		}

		public ClassTypeReference(Type type) { Type = type; }

		// Get type reference string from type's full name and assembly name
		public static string GetClassRef(Type type)
		{
			// For example, System.String in mscorlib gives "System.String, mscorlib"; null gives
			// an empty string.
			return type == null? string.Empty: type.FullName + ", " + type.Assembly.GetName().Name;
		}

		public string ClassRef  { get { return _classRef; } }

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			if (!string.IsNullOrEmpty(_classRef))
			{
				// If the name no longer resolves, _type becomes null while _classRef keeps the old
				// text.
				_type = Type.GetType(_classRef);
			}
			else
			{
				_type = null;
			}
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize() { }

		public Type Type
		{
			get { return _type; }
			set
			{
				// Only class types are accepted; null clears both the type and the string.
				if (value != null && !value.IsClass)
				{
					throw new ArgumentException(string.Format("'{0}' is not a class type.", value.FullName), "value");
				}

				_type = value;
				_classRef = GetClassRef(value);
			}
		}

		public static implicit operator string(ClassTypeReference typeReference)
		{
			return typeReference._classRef;
		}

		public static implicit operator Type(ClassTypeReference typeReference)
		{
			return typeReference.Type;
		}

		public static implicit operator ClassTypeReference(Type type)
		{
			return new ClassTypeReference(type);
		}

		public override string ToString()
		{
			// Shows the full name without the assembly, or "(None)" when nothing is set.
			return Type == null? "(None)": Type.FullName;
		}
	}
}
