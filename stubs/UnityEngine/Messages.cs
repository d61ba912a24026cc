// Stand-in for the Unity engine's message calls: methods such as Awake, Start or a SendMessage target found by name, any visibility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name taking at most one parameter, most derived class first.
		static MethodInfo[] Find(Type type, string name)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out var found)) return found;
				var list = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				return cache[(type, name)] = list.ToArray();
			}
		}

		// A message without a value (Awake, OnEnable, Start, Update, ...); a routine it returns is started as a coroutine.
		internal static void Call(Behaviour b, string name)
		{
			if (!(b is MonoBehaviour mb)) return;
			var m = Find(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null) Invoke(mb, m, null);
		}

		// SendMessage: a one-parameter receiver gets the value, a zero-parameter receiver is called without it.
		internal static bool Send(MonoBehaviour mb, string name, object value)
		{
			var methods = Find(mb.GetType(), name);
			if (methods.Length == 0) return false;
			var m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && value != null && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0)
				?? methods[0];
			if (m.GetParameters().Length == 0) { Invoke(mb, m, null); return true; }
			object arg;
			try { arg = Convert(value, m.GetParameters()[0].ParameterType); }
			catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + " with " + value); return true; }
			Invoke(mb, m, new[] { arg });
			return true;
		}

		// StartCoroutine(string): the named method's routine, or null if there is none.
		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name, object value)
		{
			var m = Find(mb.GetType(), name).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
			if (m == null) return null;
			var args = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			return (IEnumerator)m.Invoke(mb, args);
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			if (type.IsEnum) return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
		}
	}
}
