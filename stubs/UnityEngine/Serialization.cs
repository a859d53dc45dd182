// A plain stand-in for the Unity engine, so the scripts in src/ build and run outside it:
// what the scene loader does to serialized fields, and the copying behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	static class Serialization
	{
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != null && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsDefined(typeof(NonSerializedAttribute), false)) yield return field;
		}

		static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
				&& !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
		}

		static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

		static object New(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>Public and [SerializeField] fields holding a serializable class, an array or a List start empty, never null.</summary>
		internal static void FillDefaults(object target, int depth)
		{
			foreach (FieldInfo field in Fields(target.GetType()))
			{
				if (field.GetValue(target) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))) continue;
				Type type = field.FieldType;
				if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (IsList(type)) field.SetValue(target, Activator.CreateInstance(type));
				else if (IsSerializableClass(type) && depth < 7)
				{
					object value = New(type);
					FillDefaults(value, depth + 1);
					field.SetValue(target, value);
				}
			}
		}

		/// <summary>Copies a GameObject with its children and components; the map takes each original to its copy.</summary>
		internal static Dictionary<object, object> Copy(GameObject original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Shell(original, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				CopyFields(pair.Key, pair.Value, map);
			copy.transform.Detach();
			copy.transform.localPosition = original.transform.position;
			foreach (object made in new List<object>(map.Values))
				if (made is Component component)
				{
					Engine.Register(component);
					component.OnCopied();
				}
			return map;
		}

		static GameObject Shell(GameObject original, Dictionary<object, object> map)
		{
			GameObject copy = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
			map[original] = copy;
			Engine.objects.Add(copy);
			foreach (Component component in original.components)
			{
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				made.gameObject = copy;
				map[component] = made;
			}
			foreach (Transform child in original.transform.children)
				Shell(child.gameObject, map);
			return copy;
		}

		/// <summary>
		/// Copy carries over every instance field not marked [NonSerialized], private ones without
		/// [SerializeField] included, and keeps references to non-serializable classes such as
		/// dictionaries shared with the original. Unity's Instantiate copies only serialized
		/// fields, so its copies hold whatever their own constructors set for the rest.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in Fields(from.GetType()))
				field.SetValue(to, Clone(field.GetValue(from), map));
		}

		/// <summary>References inside the copied hierarchy point at the copies; arrays, lists and serializable classes are copied; the rest is kept.</summary>
		static object Clone(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Type type = value.GetType();
			if (value is Object) return value;
			if (type.IsArray)
			{
				Array source = (Array)value, array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) array.SetValue(Clone(source.GetValue(i), map), i);
				return array;
			}
			if (IsList(type))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Clone(item, map));
				return list;
			}
			if (!IsSerializableClass(type)) return value;
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			map[value] = copy;
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
