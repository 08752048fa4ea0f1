// Stand-in for the Spine runtime (namespace Spine). There is no skeleton data: every animation
// name is found, as a blank animation one second long, and a skeleton has no slots or bones (the
// types are there for the code that walks them). AnimationState plays one animation per track and
// raises Complete each time a looping animation wraps, or once when a non-looping one reaches its end.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; }
		public float Duration { get; set; }
	}

	public class TrackEntry
	{
		internal float mNextComplete;

		public int TrackIndex { get; internal set; }
		public Animation Animation { get; internal set; }
		public bool Loop { get; set; }
		public float TrackTime { get; set; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		private readonly SkeletonData mData;
		private readonly Dictionary<int, TrackEntry> mTracks = new Dictionary<int, TrackEntry>();

		public AnimationState(SkeletonData data) { mData = data; }

		public event TrackEntryDelegate Complete;

		public TrackEntry GetCurrent(int trackIndex) => mTracks.TryGetValue(trackIndex, out var e) ? e : null;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, mData.FindAnimation(animationName), loop);

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop, mNextComplete = animation.Duration };
			mTracks[trackIndex] = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex) => mTracks.Remove(trackIndex);

		public void Update(float delta)
		{
			foreach (var entry in new List<TrackEntry>(mTracks.Values))
			{
				if (GetCurrent(entry.TrackIndex) != entry) continue;
				entry.TrackTime += delta;
				float duration = entry.Animation.Duration;
				// A handler may set another animation on the track; the replaced entry stops there.
				while (entry.mNextComplete >= 0f && entry.TrackTime >= entry.mNextComplete && GetCurrent(entry.TrackIndex) == entry)
				{
					entry.mNextComplete = entry.Loop && duration > 0f ? entry.mNextComplete + duration : -1f;
					Complete?.Invoke(entry);
				}
			}
		}
	}

	public class BoneData
	{
		public string Name { get; }
	}

	public class Bone
	{
		public BoneData Data { get; }
		public Bone Parent { get; }
	}

	public class Slot
	{
		public Bone Bone { get; }
		public float A { get; set; } = 1f;
	}

	public class Skin
	{
		public Skin(string name) { Name = name; }
		public string Name { get; }
	}

	public class SkeletonData
	{
		private readonly Dictionary<string, Animation> mAnimations = new Dictionary<string, Animation>();

		public Animation FindAnimation(string animationName)
		{
			if (!mAnimations.TryGetValue(animationName, out var a)) mAnimations[animationName] = a = new Animation(animationName, 1f);
			return a;
		}
	}

	public class Skeleton
	{
		public Skeleton(SkeletonData data) { Data = data; }

		public SkeletonData Data { get; }
		public List<Slot> Slots { get; } = new List<Slot>();
		public Skin Skin { get; private set; }
		public float ScaleX { get; set; } = 1f;

		public void SetSkin(string skinName) => Skin = new Skin(skinName);

		public void SetSlotsToSetupPose()
		{
			foreach (var s in Slots) s.A = 1f;
		}
	}
}
