// Stand-in for the Unity engine's scene and prefab loading: serialized fields are filled (an object field gets a child with a blank
// renderer) and a view file is applied when a component is added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	static class Loading
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, JObject> views = new Dictionary<string, JObject>();

		// Public or [SerializeField] instance fields of the game's own classes, base classes first.
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			var chain = new List<Type>();
			for (var t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType) chain.Insert(0, t);
			return chain.SelectMany(t => t.GetFields(Declared)).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)));
		}

		static bool IsObjectType(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		internal static void FillFields(Component owner)
		{
			foreach (var f in SerializedFields(owner.GetType()))
			{
				var ft = f.FieldType;
				object current = f.GetValue(owner);
				if (ft == typeof(GameObject) || ft == typeof(Transform))
				{
					if (current as Object != null) continue;
					var child = NewChild(owner.transform, f.Name);
					if (ft == typeof(GameObject)) child.AddComponent<MeshRenderer>();	// a prefab's object: a blank visual
					f.SetValue(owner, ft == typeof(GameObject) ? (object)child : child.transform);
				}
				else if (typeof(Component).IsAssignableFrom(ft))
				{
					if (current as Object != null || ft.IsAbstract) continue;
					f.SetValue(owner, Reusable(owner, ft) ?? NewChild(owner.transform, f.Name).AddComponent(ft));
				}
				else if (ft == typeof(string)) { if (current == null) f.SetValue(owner, ""); }
				else if (current == null && ElementType(ft) != null)
				{
					if (ft == typeof(Sprite[])) f.SetValue(owner, new[] { new Sprite() });
					else f.SetValue(owner, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
				}
			}
		}

		// A component of that type already under the same root (one camera, one MyCoin, no cycles), not already held by
		// another field of this owner. Stand-in parts (sprites, texts, colliders...) other than the camera are never shared.
		static Component Reusable(Component owner, Type type)
		{
			if (type.Assembly == typeof(Engine).Assembly && type != typeof(Camera)) return null;
			var held = SerializedFields(owner.GetType()).Select(f => f.GetValue(owner)).OfType<Component>().ToList();
			return Engine.Subtree(owner.transform.root.gameObject).SelectMany(go => go.components)
				.FirstOrDefault(c => type.IsInstanceOfType(c) && !held.Contains(c));
		}

		static GameObject NewChild(Transform parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}

		static JObject LoadView(string objectName)
		{
			string key = Resources.Root + "|" + objectName;
			lock (views)
			{
				if (views.TryGetValue(key, out var view)) return view;
				string path = Path.Combine(Resources.Root, "View", objectName + ".json");
				return views[key] = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
			}
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (var t = type; t != null; t = t.BaseType)
			{
				var f = t.GetField(name, Declared);
				if (f != null && !f.IsStatic) return f;
			}
			return null;
		}

		// View/<object name>.json: field values, then named children ("children": { "path": ["a", "b"] }), places, then buttons.
		internal static void ApplyView(Component c)
		{
			var view = LoadView(c.gameObject.name);
			if (view == null) return;
			bool mine = view.Count == (view["children"] == null ? 0 : 1);
			foreach (var prop in view.Properties())
			{
				if (prop.Name == "children") continue;
				var f = FindField(c.GetType(), prop.Name);
				if (f == null) continue;
				mine = true;
				try { SetField(c, f, prop.Value); }
				catch (Exception e) { Debug.LogError("View " + c.gameObject.name + ": field " + prop.Name + ": " + e.Message); }
			}
			// the children are added by the component that owns the view's fields (or by each, for a view of children only)
			if (mine && view["children"] is JObject children)
			{
				foreach (var prop in children.Properties())
				{
					var at = prop.Name == "" ? c.transform : c.transform.Find(prop.Name);
					if (at == null) { Debug.LogError("View " + c.gameObject.name + ": no child at " + prop.Name); continue; }
					foreach (var entry in prop.Value.Values<string>())
					{
						// "name:Type" gives the child that component (e.g. "text:TMPro.TextMeshPro")
						string[] part = entry.Split(':');
						var child = at.Find(part[0])?.gameObject ?? NewChild(at, part[0]);
						var type = part.Length > 1 ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(part[1])).FirstOrDefault(t => t != null) : null;
						if (type != null && child.GetComponent(type) == null) child.AddComponent(type);
					}
				}
			}
			// "at": { "path": [x, y] }: the local position of the child at that path
			if (view["at"] is JObject places)
				foreach (var prop in places.Properties())
				{
					var place = c.transform.Find(prop.Name);
					var xy = prop.Value.Values<float>().ToArray();
					if (place != null) place.localPosition = new Vector3(xy[0], xy[1], 0f);
				}
			// "buttons": { "path": "Method" }: a tk2dUIItem on the collider at that path sends Method to the component that has it
			if (view["buttons"] is JObject buttons)
			{
				foreach (var prop in buttons.Properties())
				{
					var at = prop.Name == "" ? c.transform : c.transform.Find(prop.Name);
					string method = (string)prop.Value;
					if (at == null || c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) continue;
					var item = at.GetComponent<tk2dUIItem>() ?? at.gameObject.AddComponent<tk2dUIItem>();
					item.sendMessageTarget = c.gameObject;
					item.SendMessageOnClickMethodName = method;
				}
			}
		}

		static void SetField(Component owner, FieldInfo f, JToken value)
		{
			var element = ElementType(f.FieldType);
			if (value is JArray names && element != null && IsObjectType(element))
			{
				var items = new List<object>();
				foreach (var name in names.Values<string>())
				{
					var child = owner.transform.Find(name) ?? NewChild(owner.transform, name).transform;
					if (element == typeof(GameObject)) items.Add(child.gameObject);
					else if (element == typeof(Transform)) items.Add(child);
					else items.Add(child.GetComponent(element) ?? child.gameObject.AddComponent(element));
				}
				IList list = f.FieldType.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(f.FieldType);
				for (int i = 0; i < items.Count; i++)
					if (list is Array a) a.SetValue(items[i], i); else list.Add(items[i]);
				f.SetValue(owner, list);
			}
			else if (IsObjectType(f.FieldType))	// a string names the child that holds the field's object ("a/b": moved under child a)
			{
				var held = f.GetValue(owner);
				var go = held as GameObject ?? ((Component)held).gameObject;
				string path = value.ToString();
				int cut = path.LastIndexOf('/');
				if (cut > 0) go.transform.SetParent(owner.transform.Find(path.Substring(0, cut)), false);
				go.name = path.Substring(cut + 1);
			}
			else f.SetValue(owner, value.ToObject(f.FieldType));
		}
	}
}
