// Stand-in for the Unity engine (not Unity's code): JsonUtility for the data files that stand for serialized assets.
// Serialized fields (public or [SerializeField]) are filled; enums take a number or a name. A field holding a
// component (BattleObj.special0, Item.spell) takes an object too: it becomes that component on a new GameObject,
// as the asset it stands for would be, outside the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public static class JsonUtility {
		public static void FromJsonOverwrite(string json, object objectToOverwrite) {
			using (var doc = JsonDocument.Parse(json)) Fill(objectToOverwrite, doc.RootElement);
		}

		static void Fill(object target, JsonElement e) {
			for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Cloner.Serialized(f) && e.TryGetProperty(f.Name, out var v))
						f.SetValue(target, Value(f.FieldType, v, f.GetValue(target)));
		}

		static object Value(Type type, JsonElement v, object existing) {
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(string)) return v.GetString();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type == typeof(int)) return v.GetInt32();
			if (type == typeof(float)) return v.GetSingle();
			if (type == typeof(double)) return v.GetDouble();
			if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
			if (type.IsArray) {
				var el = type.GetElementType();
				var a = Array.CreateInstance(el, v.GetArrayLength());
				int i = 0;
				foreach (var item in v.EnumerateArray()) a.SetValue(Value(el, item, null), i++);
				return a;
			}
			if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in v.EnumerateArray()) list.Add(Value(type.GetGenericArguments()[0], item, null));
				return list;
			}
			// Unity keeps a component reference as an instance ID; this stub builds a new
			// component from each JSON object instead.
			if (typeof(Component).IsAssignableFrom(type)) {
				var g = new GameObject(type.Name);
				Engine.objects.Remove(g);	// an asset, not in any scene: it outlives a scene load (a quest item's spell goes on into the battle)
				var c = g.AddComponent(type);
				Fill(c, v);
				return c;
			}
			var obj = existing ?? Activator.CreateInstance(type, true);
			Fill(obj, v);
			return obj;
		}
	}
}
