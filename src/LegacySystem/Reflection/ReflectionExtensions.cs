/*
 * Extension methods that mirror members of System.Type, so callers can use method-call syntax for
 * them. The short GetFields and GetMethod overloads fill in BindingFlags.Default and, where no
 * types are given, a null type list. They then forward to the longer overloads of the same name in
 * this partial class.
 */
using System;

namespace LegacySystem.Reflection
{
    /// <summary>
    /// Reflection helpers for platforms with a reduced reflection api
    /// </summary>
    public static partial class ReflectionExtensions
    {
        public static bool IsClass(this Type type)
        {
            // Inside the method, type.IsClass binds to the Type property and not back to this
            // extension, so there is no recursion.
            return type.IsClass;
        }

        public static bool IsEnum(this Type type)
        {
            // As in IsClass, the property is read, so there is no recursion.
            return type.IsEnum;
        }

        public static System.Reflection.FieldInfo[] GetFields(this Type type)
        {
            return GetFields(type, BindingFlags.Default);
        }

        public static System.Reflection.MethodInfo GetMethod(this Type type, string name)
        {
            return GetMethod(type, name, BindingFlags.Default, null);
        }

        public static System.Reflection.MethodInfo GetMethod(this Type type, string name, Type[] types)
        {
            return GetMethod(type, name, BindingFlags.Default, types);
        }

        public static System.Reflection.MethodInfo GetMethod(this Type type, string name, BindingFlags flags)
        {
            return GetMethod(type, name, flags, null);
        }

        /// <summary>
        /// True for the numeric, boolean, char and pointer types
        /// </summary>
        public static bool IsPrimitive(this Type current)
        {
            // Only these fourteen exact types match, so decimal, string and enum types give false.
            return current == typeof(bool)
                || current == typeof(byte)
                || current == typeof(sbyte)
                || current == typeof(short)
                || current == typeof(ushort)
                || current == typeof(int)
                || current == typeof(uint)
                || current == typeof(long)
                || current == typeof(ulong)
                || current == typeof(IntPtr)
                || current == typeof(UIntPtr)
                || current == typeof(char)
                || current == typeof(double)
                || current == typeof(float);
        }
    }
}
