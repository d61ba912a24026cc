// Stand-in for HOTween (Holoville), the tween engine the game animates with. Tweens run on the engine's frame
// clock (Engine.AfterUpdate): each moves named properties or fields of its target linearly from their values at
// its start to the end values, then sets the exact end values and runs OnComplete. Complete/Kill act at once, by
// target, string id or int id. A tween whose target was destroyed is dropped, and all are dropped when the
// engine resets.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInBack, EaseOutBack, EaseInExpo, EaseInQuart, EaseOutCubic, EaseOutElastic }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Curved }

	public static class HOTween
	{
		static readonly List<ABSTween> tweens = new List<ABSTween>();

		static HOTween()
		{
			UnityEngine.Engine.AfterUpdate += Update;
			UnityEngine.Engine.Resetting += () => { foreach (ABSTween t in tweens.ToArray()) t.Kill(); };
		}

		public static Tweener To(object target, float duration, TweenParms parms) { return Add(new Tweener(target, duration, parms, false)); }
		public static Tweener To(object target, float duration, string propName, object endValue) { return To(target, duration, new TweenParms().Prop(propName, endValue)); }
		public static Tweener From(object target, float duration, TweenParms parms) { return Add(new Tweener(target, duration, parms, true)); }

		public static int Complete(object target) { return Each(t => t.IsLinkedTo(target), t => t.Complete()); }
		public static int Complete(string id) { return Each(t => t.id == id, t => t.Complete()); }
		public static int Complete(int intId) { return Each(t => t.intId == intId, t => t.Complete()); }
		public static int Kill(object target) { return Each(t => t.IsLinkedTo(target), t => t.Kill()); }
		public static int Kill(string id) { return Each(t => t.id == id, t => t.Kill()); }
		public static int Kill(int intId) { return Each(t => t.intId == intId, t => t.Kill()); }

		internal static T Add<T>(T tween) where T : ABSTween { tweens.Add(tween); return tween; }
		internal static void Remove(ABSTween tween) { tweens.Remove(tween); }

		static int Each(Func<ABSTween, bool> match, Action<ABSTween> act)
		{
			int n = 0;
			foreach (ABSTween t in tweens.ToArray())
				if (!t.destroyed && match(t)) { act(t); n++; }
			return n;
		}

		static void Update(float dt)
		{
			foreach (ABSTween t in tweens.ToArray()) {
				if (t.destroyed) continue;
				if (t.HasDeadTarget()) t.Kill();
				else t.Update(dt);
			}
		}
	}

	public class TweenParms : ABSTweenParms
	{
		internal readonly List<PropParm> props = new List<PropParm>();

		public TweenParms Prop(string propName, object endValOrPlugin, bool isRelative = false)
		{
			props.Add(new PropParm { name = propName, end = endValOrPlugin, relative = isRelative });
			return this;
		}
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Ease(EaseType easeType, float amplitude, float period) { ease = easeType; return this; }
		public TweenParms Loops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
		public TweenParms Id(string value) { id = value; return this; }
		public TweenParms IntId(int value) { intId = value; return this; }
		public TweenParms OnStart(Action callback) { onStart = callback; return this; }
		public TweenParms OnComplete(Action callback) { onComplete = callback; return this; }
	}

	public class SequenceParms : ABSTweenParms
	{
		public SequenceParms Loops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
		public SequenceParms Id(string value) { id = value; return this; }
		public SequenceParms IntId(int value) { intId = value; return this; }
		public SequenceParms OnComplete(Action callback) { onComplete = callback; return this; }
	}
}

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenParms
	{
		internal string id;
		internal int intId = -1;
		internal int loops = 1;
		internal LoopType loopType;
		internal EaseType ease;
		internal Action onStart, onComplete;

		internal void ApplyTo(ABSTween t)
		{
			t.id = id; t.intId = intId; t.loops = loops; t.loopType = loopType;
			t.onStart = onStart; t.onComplete = onComplete;
		}
	}

	internal class PropParm
	{
		public string name;
		public object end;
		public bool relative;
	}
}
