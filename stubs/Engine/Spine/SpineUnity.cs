// Stand-in for the Spine Unity runtime (namespace Spine.Unity): SkeletonAnimation and
// SkeletonGraphic own a Skeleton and an AnimationState over their data asset's blank data; each
// frame (Update, while active and enabled) the state advances by Time.deltaTime and then
// UpdateComplete is raised.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
	public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

	public interface ISkeletonAnimation
	{
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class SpineAnimation : PropertyAttribute
	{
		public SpineAnimation() { }
	}

	public class SkeletonDataAsset : UnityEngine.Object
	{
		private SkeletonData mData;

		public SkeletonData GetSkeletonData(bool quiet) => mData ?? (mData = new SkeletonData());
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		// A blank asset stands in for the one the editor would assign.
		public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
		private Skeleton mSkeleton;

		internal SkeletonData Data => skeletonDataAsset.GetSkeletonData(true);

		public Skeleton Skeleton => mSkeleton ?? (mSkeleton = new Skeleton(Data));
	}

	public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
	{
		public bool loop;
		private AnimationState mState;

		public event UpdateBonesDelegate UpdateComplete;

		public AnimationState AnimationState => mState ?? (mState = new AnimationState(Data));

		// Setting the name plays it on track 0 with the current loop flag, unless that animation is
		// already playing with the same loop flag.
		public string AnimationName
		{
			get => AnimationState.GetCurrent(0)?.Animation.Name;
			set
			{
				var current = AnimationState.GetCurrent(0);
				if (current != null && current.Animation.Name == value && current.Loop == loop) return;
				if (string.IsNullOrEmpty(value)) AnimationState.ClearTrack(0);
				else AnimationState.SetAnimation(0, value, loop);
			}
		}

		private void Update()
		{
			AnimationState.Update(Time.deltaTime);
			UpdateComplete?.Invoke(this);
		}
	}

	public class SkeletonGraphic : MaskableGraphic, ISkeletonAnimation
	{
		public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
		private Skeleton mSkeleton;
		private AnimationState mState;

		public event UpdateBonesDelegate UpdateComplete;

		private SkeletonData Data => skeletonDataAsset.GetSkeletonData(true);

		public Skeleton Skeleton => mSkeleton ?? (mSkeleton = new Skeleton(Data));
		public AnimationState AnimationState => mState ?? (mState = new AnimationState(Data));

		private void Update()
		{
			AnimationState.Update(Time.deltaTime);
			UpdateComplete?.Invoke(this);
		}
	}
}
