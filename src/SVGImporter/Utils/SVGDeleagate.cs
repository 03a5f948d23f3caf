/*
 * Checks whether a given callback is already in a delegate's invocation list, with one overload
 * for each Action arity from zero to four parameters. Every overload returns false when either
 * argument is null or the list is empty. Otherwise it walks the list and compares each entry with
 * delegate equality, which needs the same delegate type, method and target. The five bodies are
 * identical; only the type of compare differs.
 */
using System;

namespace SVGImporter.Utils
{
	public static class SVGDeleagate
	{
		public static bool IsRegistered(Delegate source, Action compare)
		{
			if (source == null || compare == null)
			{
				return false;
			}
			Delegate[] invocationList = source.GetInvocationList();
			if (invocationList == null || invocationList.Length == 0)
			{
				return false;
			}
			for (int i = 0; i < invocationList.Length; i++)
			{
				// Entries are compared one by one because a multicast delegate only equals another
				// with the same whole list, and this finds the handler anywhere in it. Example:
				// source = A + B and compare = B gives true at i = 1.
				if (invocationList[i].Equals(compare))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same test for Action&lt;T&gt;. A handler of a different delegate type never matches,
		/// even if it wraps the same method.
		/// </summary>
		public static bool IsRegistered<T>(Delegate source, Action<T> compare)
		{
			if (source == null || compare == null)
			{
				return false;
			}
			Delegate[] invocationList = source.GetInvocationList();
			if (invocationList == null || invocationList.Length == 0)
			{
				return false;
			}
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Equals(compare))
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsRegistered<T1, T2>(Delegate source, Action<T1, T2> compare)
		{
			if (source == null || compare == null)
			{
				return false;
			}
			Delegate[] invocationList = source.GetInvocationList();
			if (invocationList == null || invocationList.Length == 0)
			{
				return false;
			}
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Equals(compare))
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsRegistered<T1, T2, T3>(Delegate source, Action<T1, T2, T3> compare)
		{
			if (source == null || compare == null)
			{
				return false;
			}
			Delegate[] invocationList = source.GetInvocationList();
			if (invocationList == null || invocationList.Length == 0)
			{
				return false;
			}
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Equals(compare))
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsRegistered<T1, T2, T3, T4>(Delegate source, Action<T1, T2, T3, T4> compare)
		{
			if (source == null || compare == null)
			{
				return false;
			}
			Delegate[] invocationList = source.GetInvocationList();
			if (invocationList == null || invocationList.Length == 0)
			{
				return false;
			}
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Equals(compare))
				{
					return true;
				}
			}
			return false;
		}
	}
}
