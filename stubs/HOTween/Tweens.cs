// Stand-in for HOTween's tweens (Holoville): Tweener (one target, driven alone or by a Sequence) and Sequence
// (tweens placed on a timeline with Append/Insert/AppendInterval; created paused, started by Play). Time runs in
// whole loops; Yoyo loops run every other loop backwards; loops of -1 run until killed and are not completed.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public abstract class ABSTween
	{
		internal string id;
		internal int intId = -1;
		internal int loops = 1;
		internal LoopType loopType;
		internal Action onStart, onComplete;
		internal float duration;
		internal bool paused, inSequence, started, completed;
		float elapsed;

		public bool destroyed { get; private set; }

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1); } }

		public void Kill()
		{
			destroyed = true;
			HOTween.Remove(this);
		}

		internal void Complete()
		{
			if (destroyed || loops < 0) return;
			Goto(FullDuration);
		}

		internal void Update(float dt)
		{
			if (paused) return;
			elapsed += dt;
			Goto(elapsed);
		}

		// Puts the tween at time t (from its start), running OnStart the first time and OnComplete at the end.
		internal void Goto(float t)
		{
			if (!started) { started = true; Startup(); if (onStart != null) onStart(); }
			bool done = t >= FullDuration - 1e-4f;
			float p = 1f;
			if (done)
				p = loopType == LoopType.Yoyo && (Math.Max(loops, 1) - 1) % 2 == 1 ? 0f : 1f;
			else if (duration > 0f) {
				int n = (int)Math.Floor(t / duration);
				p = (t - n * duration) / duration;
				if (loopType == LoopType.Yoyo && n % 2 == 1) p = 1f - p;
			}
			Apply(p);
			if (!done || completed) return;
			completed = true;
			if (!inSequence) Kill();
			if (onComplete != null) onComplete();
		}

		internal abstract void Startup();
		internal abstract void Apply(float p);
		internal abstract bool IsLinkedTo(object target);
		internal abstract bool HasDeadTarget();
	}
}

namespace Holoville.HOTween
{
	public class Tweener : ABSTween
	{
		readonly object target;
		readonly List<PropParm> parms;
		readonly bool isFrom;
		readonly List<Prop> props = new List<Prop>();
		bool ready;

		class Prop
		{
			public MemberInfo member;
			public object from, to;
			public ABSTweenPlugin plugin;
		}

		internal Tweener(object target, float duration, TweenParms p, bool isFrom)
		{
			this.target = target;
			this.duration = duration;
			this.isFrom = isFrom;
			parms = p.props;
			p.ApplyTo(this);
			if (isFrom) { Startup(); Apply(0f); }
		}

		internal override bool IsLinkedTo(object t) { return ReferenceEquals(target, t); }

		internal override bool HasDeadTarget() { return target == null || (target is UnityEngine.Object o && o == null); }

		// Reads the start values (a From tween: the values reached at its end) and works out both ends.
		internal override void Startup()
		{
			if (ready || HasDeadTarget()) return;
			ready = true;
			Type type = target.GetType();
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			foreach (PropParm pp in parms) {
				MemberInfo m = (MemberInfo)type.GetProperty(pp.name, flags) ?? type.GetField(pp.name, flags);
				if (m == null) { Debug.Log("HOTween: " + type.Name + " has no " + pp.name); continue; }
				Prop prop = new Prop { member = m, plugin = pp.end as ABSTweenPlugin };
				object now = Get(m);
				if (prop.plugin != null) { prop.plugin.Startup(now); prop.from = now; props.Add(prop); continue; }
				object end = Convert(pp.end, MemberType(m));
				if (pp.relative) end = Values.Add(now, end);
				prop.from = isFrom ? end : now;
				prop.to = isFrom ? now : end;
				props.Add(prop);
			}
		}

		internal override void Apply(float p)
		{
			if (HasDeadTarget()) return;
			foreach (Prop prop in props)
				Set(prop.member, prop.plugin != null ? prop.plugin.Value(p) : p >= 1f ? prop.to : Values.Lerp(prop.from, prop.to, p));
		}

		object Get(MemberInfo m) { return m is PropertyInfo pi ? pi.GetValue(target) : ((FieldInfo)m).GetValue(target); }

		void Set(MemberInfo m, object v)
		{
			if (m is PropertyInfo pi) pi.SetValue(target, v);
			else ((FieldInfo)m).SetValue(target, v);
		}

		static Type MemberType(MemberInfo m) { return m is PropertyInfo pi ? pi.PropertyType : ((FieldInfo)m).FieldType; }

		static object Convert(object v, Type type)
		{
			if (v == null || type.IsInstanceOfType(v)) return v;
			if (v is IConvertible && type.IsPrimitive) return System.Convert.ChangeType(v, type);
			return v;
		}
	}

	public class Sequence : ABSTween
	{
		readonly List<KeyValuePair<float, ABSTween>> items = new List<KeyValuePair<float, ABSTween>>();

		public Sequence() : this(new SequenceParms()) { }

		public Sequence(SequenceParms p)
		{
			p.ApplyTo(this);
			paused = true;
			HOTween.Add(this);
		}

		public void Append(ABSTween tween) { Insert(duration, tween); }

		public void Insert(float time, ABSTween tween)
		{
			HOTween.Remove(tween);
			tween.inSequence = true;
			items.Add(new KeyValuePair<float, ABSTween>(time, tween));
			duration = Math.Max(duration, time + tween.FullDuration);
		}

		public void AppendInterval(float time) { duration += time; }

		public void Play() { paused = false; }

		internal override void Startup() { }

		internal override void Apply(float p)
		{
			float t = p * duration;
			var all = items.ToArray();
			// items not reached in this loop rewind, the latest first, so the first item's start value shows
			for (int i = all.Length - 1; i >= 0; i--)
				if (!all[i].Value.destroyed && all[i].Value.started && t < all[i].Key) all[i].Value.Goto(0f);
			foreach (KeyValuePair<float, ABSTween> item in all)
				if (!item.Value.destroyed && t >= item.Key)
					item.Value.Goto(p >= 1f ? item.Value.FullDuration : t - item.Key);
		}

		internal override bool IsLinkedTo(object target) { return items.Exists(i => i.Value.IsLinkedTo(target)); }

		internal override bool HasDeadTarget() { return items.Exists(i => !i.Value.destroyed && i.Value.HasDeadTarget()); }
	}
}
