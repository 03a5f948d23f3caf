/*
 * Field attributes that limit which class types a field accepts. The base class carries a grouping
 * setting and rejects abstract types unless AllowAbstract is set. One subclass also requires the
 * type to derive from a given base type; the other requires it to implement a given interface.
 * Both overrides run the base check first.
 */
using System;
using UnityEngine;

namespace TypeReferences
{
	public abstract class ClassTypeConstraintAttribute : PropertyAttribute
	{
		ClassGrouping _grouping = ClassGrouping.ByNamespaceFlat;
		bool _allowAbstract;

		protected ClassTypeConstraintAttribute() {}

		public ClassGrouping Grouping
		{
			get { return _grouping; }
			set { _grouping = value; }
		}

		public bool AllowAbstract
		{
			get { return _allowAbstract; }
			set { _allowAbstract = value; }
		}

		public virtual bool IsConstraintSatisfied(Type type)
		{
			// Non-abstract types always pass; abstract types pass only when AllowAbstract is true.
			return AllowAbstract || !type.IsAbstract;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
	{
		public ClassExtendsAttribute() {}

		public ClassExtendsAttribute(Type baseType)
		{
			BaseType = baseType;
		}

		public Type BaseType { get; private set; }

		public override bool IsConstraintSatisfied(Type type)
		{
			// BaseType itself is excluded, so ClassExtends(typeof(A)) accepts subclasses of A but
			// not A. The parameterless constructor leaves BaseType null.
			return base.IsConstraintSatisfied(type) && BaseType.IsAssignableFrom(type) && (type != BaseType);
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute
	{
		public ClassImplementsAttribute() {}

		public ClassImplementsAttribute(Type interfaceType)
		{
			InterfaceType = interfaceType;
		}

		public Type InterfaceType { get; private set; }

		public override bool IsConstraintSatisfied(Type type)
		{
			if (base.IsConstraintSatisfied(type))
			{
				// GetInterfaces also lists interfaces inherited from base types, so an indirect
				// implementation passes too.
				foreach (Type i in type.GetInterfaces())
				{
					if (i == InterfaceType)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
