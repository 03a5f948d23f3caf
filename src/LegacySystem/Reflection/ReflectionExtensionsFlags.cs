/*
 * Extension methods take the local flag enum and cast it by number to
 * System.Reflection.BindingFlags before calling the framework's lookups.
 */
using System;

namespace LegacySystem.Reflection
{
    /// <summary>
    /// Binding flags for platforms without System.Reflection.BindingFlags; the values are the same.
    /// </summary>
    [Flags]
    public enum BindingFlags
    {
        Default = 0,
        IgnoreCase = 1,
        DeclaredOnly = 2,
        Instance = 4,
        Static = 8,
        Public = 16,
        NonPublic = 32
    }

    public static partial class ReflectionExtensions
    {
        public static System.Reflection.FieldInfo[] GetFields(this Type type, BindingFlags flags)
        {
            return type.GetFields((System.Reflection.BindingFlags)flags);
        }

        public static System.Reflection.MethodInfo GetMethod(this Type type, string name, BindingFlags flags, Type[] types)
        {
            System.Reflection.BindingFlags systemFlags = (System.Reflection.BindingFlags)flags;
            // When types is null, the name-only lookup is used, which throws
            // AmbiguousMatchException when overloads share the name; otherwise the exact parameter
            // types pick the overload, with no binder or modifiers.
            return types == null ? type.GetMethod(name, systemFlags) : type.GetMethod(name, systemFlags, null, types, null);
        }
    }
}
