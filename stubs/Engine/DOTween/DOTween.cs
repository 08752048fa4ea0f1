// Stand-in for DOTween (namespace DG.Tweening): tweens on floats, Transform.position and
// Transform.localScale with an ease curve, From, delays, sequences (Append/Join), OnComplete at
// the end, Kill/Clear/DOKill without callbacks. They advance with the frame clock on EngineLoop.PostUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	namespace Core
	{
		public delegate T DOGetter<out T>();
		public delegate void DOSetter<in T>(T pNewValue);
	}

	/// <summary>
	/// Only five eases exist here, while DOTween's Ease has many more.
	/// </summary>
	public enum Ease
	{
		Linear,
		OutSine,
		InOutSine,
		OutExpo,
		OutBounce,
	}

	public abstract class Tween
	{
		internal float mDelay;
		internal float mElapsed;
		internal bool mStarted;
		internal bool mKilled;
		/// <summary>
		/// Linear is the default here, whereas DOTween's default ease is OutQuad.
		/// </summary>
		internal Ease mEase = Ease.Linear;
		internal TweenCallback mOnComplete;

		internal abstract float Duration { get; }

		/// <summary>
		/// There is no complete argument here. DOTween's Kill(bool complete = false) can first jump
		/// the tween to its end.
		/// </summary>
		public void Kill()
		{
			mKilled = true;
			DOTween.sTweens.Remove(this);
		}

		// Moves to elapsed time t (after the delay); true when done.
		internal bool Goto(float t)
		{
			if (!mStarted) { mStarted = true; OnStart(); }
			mElapsed = t;
			float d = Duration;
			float p = d <= 0f ? 1f : Math.Min(1f, t / d);
			Apply(p);
			return p >= 1f;
		}

		internal virtual void OnStart() { }
		internal abstract void Apply(float p);
	}

	public class Tweener : Tween
	{
		private readonly float mDuration;
		private readonly Func<Vector3> mGet;
		private readonly Action<Vector3> mSet;
		internal readonly UnityEngine.Object mTarget;
		private Vector3 mFrom;
		private Vector3 mTo;
		private bool mFromSet;

		internal Tweener(Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration, UnityEngine.Object target)
		{
			mGet = get;
			mSet = set;
			mTo = to;
			mDuration = duration;
			mTarget = target;
		}

		internal override float Duration => mDuration;

		internal bool TargetGone => !ReferenceEquals(mTarget, null) && mTarget == null;

		internal void SetFrom(Vector3 from, bool setImmediately)
		{
			mFrom = from;
			mFromSet = true;
			if (setImmediately) mSet(from);
		}

		internal override void OnStart()
		{
			if (!mFromSet) mFrom = mGet();
		}

		internal override void Apply(float p)
		{
			if (TargetGone) { Kill(); return; }
			float e = DOTween.Evaluate(mEase, p);
			mSet(mFrom + (mTo - mFrom) * e);
		}
	}

	public class Sequence : Tween
	{
		private readonly List<(float start, Tween tween)> mItems = new List<(float, Tween)>();
		private float mLastStart;

		internal override float Duration
		{
			get
			{
				float d = 0f;
				foreach (var (start, tween) in mItems) d = Math.Max(d, start + tween.mDelay + tween.Duration);
				return d;
			}
		}

		internal void Add(Tween t, bool join)
		{
			DOTween.sTweens.Remove(t);
			float start = join ? mLastStart : Duration;
			mLastStart = start;
			mItems.Add((start, t));
		}

		internal override void Apply(float p)
		{
			float time = p * Duration;
			foreach (var (start, tween) in mItems)
			{
				if (tween.mKilled) continue;
				float local = time - start - tween.mDelay;
				if (local < 0f && !tween.mStarted) continue;
				if (!tween.mStarted || tween.mElapsed < tween.Duration)
					if (tween.Goto(Math.Max(0f, local))) tween.mOnComplete?.Invoke();
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> sTweens = new List<Tween>();

		static DOTween()
		{
			EngineLoop.PostUpdate += Update;
		}

		public static Tweener To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration)
			=> Add(new Tweener(() => new Vector3(getter(), 0f, 0f), v => setter(v.x), new Vector3(endValue, 0f, 0f), duration, null));

		public static Sequence Sequence() => Add(new Sequence());

		// Kills every tween; no callbacks.
		public static void Clear(bool destroy = false)
		{
			// The destroy argument is ignored. In DOTween, true also destroys its own object and
			// resets its settings.
			foreach (var t in sTweens) t.mKilled = true;
			sTweens.Clear();
		}

		internal static T Add<T>(T t) where T : Tween
		{
			sTweens.Add(t);
			return t;
		}

		private static void Update()
		{
			float dt = Time.deltaTime;
			foreach (var t in sTweens.ToArray())
			{
				if (t.mKilled) continue;
				float time = t.mElapsed + (t.mStarted ? dt : 0f);
				if (!t.mStarted)
				{
					t.mDelay -= dt;
					if (t.mDelay > 0f) continue;
					time = -t.mDelay;
				}
				// Like DOTween's safe mode, an error in a setter or callback is logged and ends that tween.
				try
				{
					bool done = t.Goto(time);
					if (t.mKilled || !done) continue;
					sTweens.Remove(t);
					t.mOnComplete?.Invoke();
				}
				catch (Exception e)
				{
					Debug.LogWarning("DOTween: " + e.Message);
					t.Kill();
				}
			}
		}

		internal static float Evaluate(Ease ease, float p)
		{
			switch (ease)
			{
				case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
				case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * p) - 1) / 2);
				case Ease.OutExpo: return p >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * p);
				case Ease.OutBounce:
					if (p < 1 / 2.75f) return 7.5625f * p * p;
					if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
					if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
					p -= 2.625f / 2.75f;
					return 7.5625f * p * p + 0.984375f;
				default: return p;
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
			=> DOTween.Add(new Tweener(() => target.position, v => target.position = v, endValue, duration, target));

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
			=> DOTween.Add(new Tweener(() => target.localScale, v => target.localScale = v, endValue, duration, target));

		// Kills the tweens on that target; no callbacks.
		public static int DOKill(this Component target)
		{
			// There is no complete parameter, unlike DOTween's DOKill(bool complete = false), so
			// no tween is ever completed by this call.
			var on = DOTween.sTweens.FindAll(t => t is Tweener w && ReferenceEquals(w.mTarget, target));
			foreach (var t in on) t.Kill();
			return on.Count;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.mOnComplete = action; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.mDelay = delay; return t; }

		public static Tweener From(this Tweener t, Vector3 fromValue, bool setImmediately = true)
		{
			t.SetFrom(fromValue, setImmediately);
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t) { s.Add(t, false); return s; }
		public static Sequence Join(this Sequence s, Tween t) { s.Add(t, true); return s; }
	}
}
