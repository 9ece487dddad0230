// Stand-in for the Spine Unity components (namespaces Spine.Unity, Spine.Unity.Modules): SkeletonDataAsset,
// SkeletonRenderer, SkeletonAnimation and SkeletonGraphic keep a Skeleton (with its skin) and an
// AnimationState that their Update advances by Time.deltaTime * timeScale; the inspector attributes.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

	public interface ISkeletonAnimation
	{
		event UpdateBonesDelegate UpdateLocal;
		Skeleton Skeleton { get; }
	}

	public class SkeletonDataAsset : ScriptableObject
	{
		SkeletonData m_Data;
		/// <summary>
		/// This stub gives empty data named after the asset, while Spine reads the skeleton from
		/// the asset's skeleton file.
		/// </summary>
		public SkeletonData GetSkeletonData(bool quiet) => m_Data ?? (m_Data = new SkeletonData { Name = name });
	}

	// Builds the runtime skeleton and state of a component, again when asked or when the component is a copy.
	internal static class SkeletonBuilder
	{
		internal static bool Build(object owner, bool overwrite, ref Skeleton skeleton, ref AnimationState state, SkeletonDataAsset asset, string skin)
		{
			if (!overwrite && skeleton != null && skeleton.m_Owner == owner) return false;
			SkeletonData data = asset != null ? asset.GetSkeletonData(true) : new SkeletonData();
			skeleton = new Skeleton(data) { m_Owner = owner };
			skeleton.SetSkin(skin);
			state = new AnimationState(data);
			return true;
		}
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName = "";
		internal Skeleton m_Skeleton;
		internal AnimationState m_State;

		public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
		public Skeleton skeleton { get { Initialize(false); return m_Skeleton; } }
		public Skeleton Skeleton => skeleton;
		public virtual void Initialize(bool overwrite) => SkeletonBuilder.Build(this, overwrite, ref m_Skeleton, ref m_State, skeletonDataAsset, initialSkinName);
	}

	public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
	{
		public float timeScale = 1f;
		public event UpdateBonesDelegate UpdateLocal;
		public AnimationState state { get { Initialize(false); return m_State; } }
		public AnimationState AnimationState => state;

		void Update()
		{
			// This stub only advances the state and raises UpdateLocal, while Spine's
			// SkeletonAnimation also applies the animation to the skeleton's bones each frame.
			state.Update(Time.deltaTime * timeScale);
			UpdateLocal?.Invoke(this);
		}
	}

	public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName = "";
		public string startingAnimation = "";
		public bool startingLoop;
		public float timeScale = 1f;
		internal Skeleton m_Skeleton;
		internal AnimationState m_State;

		public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
		public Skeleton Skeleton { get { Initialize(false); return m_Skeleton; } }
		public AnimationState AnimationState { get { Initialize(false); return m_State; } }

		/// <summary>Builds the skeleton with initialSkinName and starts startingAnimation on track 0.</summary>
		public void Initialize(bool overwrite)
		{
			if (SkeletonBuilder.Build(this, overwrite, ref m_Skeleton, ref m_State, skeletonDataAsset, initialSkinName) && !string.IsNullOrEmpty(startingAnimation))
				m_State.SetAnimation(0, startingAnimation, startingLoop);
		}

		void Update() => AnimationState.Update(Time.deltaTime * timeScale);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : PropertyAttribute
	{
		public SpineAnimation(string startsWith = "", string dataField = "") { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineBone : PropertyAttribute
	{
		public SpineBone(string startsWith = "", string dataField = "") { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineEvent : PropertyAttribute
	{
		public SpineEvent(string startsWith = "", string dataField = "") { }
	}
}

namespace Spine.Unity.Modules
{
	public class SkeletonRagdoll2D : MonoBehaviour
	{
		public bool IsActive { get; private set; }
		/// <summary>
		/// Apply and Remove only flip IsActive in this stub, while Spine's component builds and
		/// removes physics bodies for the bones.
		/// </summary>
		public void Apply() => IsActive = true;
		public void Remove() => IsActive = false;
	}
}
