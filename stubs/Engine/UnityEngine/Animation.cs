// Stand-in for UnityEngine's Animator, RuntimeAnimatorController, AnimatorOverrideController,
// AnimationClip and AnimationEvent. There are no clip assets: a clip is a name, a length and the
// events added to it. Play(state) starts the clip of that name in the controller (an override
// replaces the base clip of the same name); an Animator starts with its controller's entry state
// where the Player gives one. As the Animator's time passes each event's time, the event's
// function is sent to the GameObject by name (SendMessage). A clip plays once and stops.
// The asset's state machine is reduced to what the code drives: setting an int parameter to a value
// plays the state the controller maps that value to (the Player gives the map); other parameters
// are only remembered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();

		public float length { get; set; }

		public void AddEvent(AnimationEvent evt) => mEvents.Add(evt);
		public AnimationEvent[] events => mEvents.ToArray();
	}

	public class RuntimeAnimatorController : Object
	{
		private readonly AnimationClip[] mClips;

		// (int parameter, value) -> state to play; a null state stops the Animator.
		private readonly Dictionary<(string, int), string> mIntStates = new Dictionary<(string, int), string>();

		public RuntimeAnimatorController(params AnimationClip[] clips) { mClips = clips; }

		/// <summary>The state the asset enters when its Animator starts (null: none).</summary>
		public string EntryState { get; set; }

		public virtual AnimationClip[] animationClips => (AnimationClip[])mClips.Clone();

		/// <summary>The asset's transitions on an int parameter: value i plays states[i] (null: nothing plays).</summary>
		public RuntimeAnimatorController OnInt(string parameter, params string[] states)
		{
			for (int i = 0; i < states.Length; i++) mIntStates[(parameter, i)] = states[i];
			return this;
		}

		internal virtual bool IntState(string parameter, int value, out string state) => mIntStates.TryGetValue((parameter, value), out state);
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		private readonly Dictionary<string, AnimationClip> mOverrides = new Dictionary<string, AnimationClip>();

		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimationClip this[string name]
		{
			get
			{
				if (mOverrides.TryGetValue(name, out var c)) return c;
				foreach (var b in BaseClips()) if (b.name == name) return b;
				return null;
			}
			set => mOverrides[name] = value;
		}

		public override AnimationClip[] animationClips
		{
			get
			{
				var list = new List<AnimationClip>();
				foreach (var b in BaseClips()) list.Add(mOverrides.TryGetValue(b.name, out var c) && c != null ? c : b);
				return list.ToArray();
			}
		}

		private AnimationClip[] BaseClips() => runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];

		internal override bool IntState(string parameter, int value, out string state)
		{
			state = null;
			return runtimeAnimatorController != null && runtimeAnimatorController.IntState(parameter, value, out state);
		}
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();
		private AnimationClip mClip;
		private float mTime;
		private float mPrevTime;
		private int mPlayCount;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void Play(string stateName) => Play(stateName, 0, 0f);

		public void Play(string stateName, int layer, float normalizedTime)
		{
			mClip = FindClip(stateName);
			mTime = mClip != null ? normalizedTime * mClip.length : 0f;
			mPrevTime = mTime == 0f ? float.NegativeInfinity : mTime;
			mPlayCount++;
		}

		public void StopPlayback() => mClip = null;

		private void Start()
		{
			var c = runtimeAnimatorController is AnimatorOverrideController o ? o.runtimeAnimatorController : runtimeAnimatorController;
			if (c?.EntryState != null) Play(c.EntryState);
		}

		// A changed value takes the controller's transition for it, if it has one.
		public void SetInteger(string name, int value)
		{
			bool changed = !(mParameters.TryGetValue(name, out var old) && old is int o && o == value);
			mParameters[name] = value;
			if (!changed || runtimeAnimatorController == null || !runtimeAnimatorController.IntState(name, value, out var state)) return;
			if (state == null) mClip = null;
			else Play(state);
		}
		public void SetBool(string name, bool value) => mParameters[name] = value;
		public void SetFloat(string name, float value) => mParameters[name] = value;

		// Per-frame advance while active and enabled, after the scripts' Update.
		private void LateUpdate() => Update(Time.deltaTime);

		public void Update(float deltaTime)
		{
			if (mClip == null) return;
			mTime += deltaTime;
			var clip = mClip;
			int play = mPlayCount;
			float from = mPrevTime, to = mTime;
			mPrevTime = mTime;
			foreach (var evt in clip.mEvents.ToArray())
			{
				if (evt.time <= from || evt.time > to) continue;
				SendMessage(evt.functionName);
				if (play != mPlayCount || mClip == null) return;
			}
			if (to >= clip.length) mClip = null;
		}

		private AnimationClip FindClip(string name)
		{
			var c = runtimeAnimatorController;
			if (c is AnimatorOverrideController o) return o[name];
			if (c != null) foreach (var clip in c.animationClips) if (clip.name == name) return clip;
			return null;
		}
	}
}
