/*
 * Reflection helpers that find a sequence type's element type by locating the IEnumerable<T> it
 * implements, and that test for the non-generic IEnumerable or ICollection interfaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace UnityEngine.UI.Extensions
{
	internal static class TypeSystem
	{
		/// <summary>
		/// Returns T for a type that implements IEnumerable&lt;T&gt;, e.g. int for List&lt;int&gt;
		/// or int[]. For string, or any type that is not a sequence, it returns the type itself.
		/// </summary>
		internal static Type GetElementType(Type seqType)
		{
			Type ienum = FindIEnumerable(seqType);
			if (ienum == null)
				return seqType;
			return ienum.GetGenericArguments()[0];
		}

		/// <summary>
		/// Searches arrays first, then the type's own generic arguments, then each interface
		/// recursively, then base classes up to but not including object.
		/// </summary>
		static Type FindIEnumerable(Type seqType)
		{
			if (seqType == null || seqType == typeof(string))
				return null;
			if (seqType.IsArray)
				return typeof(IEnumerable<>).MakeGenericType(seqType.GetElementType());
			if (seqType.IsGenericType)
			{
				foreach (Type arg in seqType.GetGenericArguments())
				{
					Type ienum = typeof(IEnumerable<>).MakeGenericType(arg);
					if (ienum.IsAssignableFrom(seqType))
					{
						return ienum;
					}
				}
			}
			Type[] ifaces = seqType.GetInterfaces();
			if (ifaces != null && ifaces.Length > 0)
			{
				foreach (Type iface in ifaces)
				{
					Type ienum = FindIEnumerable(iface);
					if (ienum != null)
						return ienum;
				}
			}
			if (seqType.BaseType != null && seqType.BaseType != typeof(object))
			{
				return FindIEnumerable(seqType.BaseType);
			}
			return null;
		}

		public static bool IsEnumerableType(Type type)
		{
			return (type.GetInterface("IEnumerable") != null);
		}

		public static bool IsCollectionType(Type type)
		{
			return (type.GetInterface("ICollection") != null);
		}
	}
}
