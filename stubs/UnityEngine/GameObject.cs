// Stand-in for the Unity engine's GameObject: a named node holding components, active state and SendMessage by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			var tr = new Transform();
			tr.gameObject = this;
			components.Add(tr);
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			var before = Engine.ActiveStates(this);
			active = value;
			Engine.NotifyActiveChanges(before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		internal void AttachComponent(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Engine.Subtree(this).Where(go => includeInactive || go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		// Calls the method on every behaviour of this object (any visibility); messages do not reach inactive objects.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					if (Messages.Send(mb, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.Contains('/'))
			{
				var parts = name.TrimStart('/').Split('/', 2);
				foreach (var root in Engine.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
				{
					var t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		internal void RemoveComponent(Component c)
		{
			if (c.destroyed || !components.Contains(c)) return;
			if (c is Behaviour b && b.enabled && activeInHierarchy) Messages.Call(b, "OnDisable");
			if (c is MonoBehaviour mb) { Engine.StopCoroutines(mb); Messages.Call(mb, "OnDestroy"); }
			components.Remove(c);
			c.destroyed = true;
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			var before = Engine.ActiveStates(this);
			foreach (var pair in before)
				if (pair.Value)
					foreach (var b in pair.Key.components.OfType<Behaviour>().Where(b => b.enabled).ToList())
						Messages.Call(b, "OnDisable");
			foreach (var go in before.Keys)
			{
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					Engine.StopCoroutines(mb);
					Messages.Call(mb, "OnDestroy");
				}
			}
			transform.DetachFromParent();
			foreach (var go in before.Keys)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
				Engine.Unregister(go);
			}
		}
	}
}
