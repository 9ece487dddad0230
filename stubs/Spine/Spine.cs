// Stand-in for the Spine runtime (namespace Spine): a skeleton with its skin and bones, animations of a
// known length (1 s unless set), and an AnimationState that keeps the current entry per track and raises
// Start, End, Complete and keyed Event callbacks as its Update advances the track times.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class EventData
	{
		public string Name { get; }
		public EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data { get; }
		public float Time { get; }
		public Event(float time, EventData data) { Time = time; Data = data; }
		public override string ToString() => Data.Name;
	}

	public class Skin
	{
		public string Name { get; }
		public Skin(string name) { Name = name; }
	}

	public class Bone
	{
		public string Name { get; }
		public float Rotation, X;
		public Bone(string name) { Name = name; }
	}

	public class Animation
	{
		public string Name { get; }
		public float duration;
		/// <summary>Events keyed on this animation (by their Time); AnimationState raises them as a track passes them.</summary>
		public readonly List<Event> Events = new List<Event>();
		public Animation(string name, float duration) { Name = name; this.duration = duration; }
		public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, List<Event> events, float alpha, bool setupPose, bool mixingOut) { }
		public override string ToString() => Name;
	}

	public class SkeletonData
	{
		public string Name = "";
		/// <summary>The length given to an animation whose length nobody set.</summary>
		public float DefaultDuration = 1f;
		readonly Dictionary<string, Animation> m_Animations = new Dictionary<string, Animation>();
		/// <summary>Every name is an animation of this stand-in (created on first use); an empty name is none.</summary>
		public Animation FindAnimation(string animationName)
		{
			if (string.IsNullOrEmpty(animationName)) return null;
			if (!m_Animations.TryGetValue(animationName, out var a)) m_Animations[animationName] = a = new Animation(animationName, DefaultDuration);
			return a;
		}
	}

	public class Skeleton
	{
		internal object m_Owner;
		readonly Dictionary<string, Bone> m_Bones = new Dictionary<string, Bone>();
		public SkeletonData Data { get; }
		public Skin Skin { get; set; }
		public bool FlipX;
		public float Time;
		public Skeleton(SkeletonData data) { Data = data; }
		public void SetSkin(string skinName) => Skin = string.IsNullOrEmpty(skinName) ? null : new Skin(skinName);
		public Bone FindBone(string boneName)
		{
			if (string.IsNullOrEmpty(boneName)) return null;
			if (!m_Bones.TryGetValue(boneName, out var b)) m_Bones[boneName] = b = new Bone(boneName);
			return b;
		}
		public void Update(float delta) => Time += delta;
		public void UpdateWorldTransform() { }
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public int TrackIndex { get; internal set; }
		public bool Loop;
		public float TrackTime, TimeScale = 1f;
		/// <summary>Seconds to wait before the entry's time starts to run.</summary>
		public float delay;
		public TrackEntry Next { get; internal set; }
		internal bool m_Completed;
		public override string ToString() => Animation?.Name ?? "<none>";
	}

	public delegate void TrackEntryDelegate(TrackEntry trackEntry);
	public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

	public class AnimationState
	{
		readonly SkeletonData m_Data;
		readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
		public float TimeScale = 1f;
		public event TrackEntryDelegate Start, End, Complete;
		public event TrackEntryEventDelegate Event;

		public AnimationState(SkeletonData data) { m_Data = data; }

		public TrackEntry GetCurrent(int trackIndex) => trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(trackIndex, animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		/// <summary>Queues an animation to start when the last one queued on the track completes (then waits delay).</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) { TrackEntry first = SetAnimation(trackIndex, animationName, loop); first.delay = delay; return first; }
			while (last.Next != null) last = last.Next;
			last.Next = NewEntry(trackIndex, animationName, loop);
			last.Next.delay = Math.Max(0f, delay);
			return last.Next;
		}

		TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
		{
			Animation a = m_Data.FindAnimation(animationName) ?? new Animation("", m_Data.DefaultDuration);
			return new TrackEntry { Animation = a, TrackIndex = trackIndex, Loop = loop };
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
			TrackEntry old = m_Tracks[trackIndex];
			m_Tracks[trackIndex] = entry;
			if (old != null) End?.Invoke(old);
			Start?.Invoke(entry);
		}

		/// <summary>Advances every track by delta seconds, raising keyed events, Complete, and starting queued entries.</summary>
		public void Update(float delta)
		{
			for (int i = 0; i < m_Tracks.Count; i++)
			{
				TrackEntry e = m_Tracks[i];
				if (e == null) continue;
				float dt = delta * TimeScale * e.TimeScale;
				if (e.delay > 0) { e.delay -= dt; if (e.delay > 0) continue; dt = -e.delay; e.delay = 0; }
				float before = e.TrackTime, d = e.Animation.duration;
				e.TrackTime += dt;
				foreach (Event ev in e.Animation.Events.ToArray())
				{
					int n = e.Loop && d > 0 ? (int)(Math.Ceiling((e.TrackTime - ev.Time) / d) - Math.Ceiling((before - ev.Time) / d))
						: (before <= ev.Time && ev.Time < e.TrackTime ? 1 : 0);
					for (int k = 0; k < n && m_Tracks[i] == e; k++) Event?.Invoke(e, ev);
				}
				if (m_Tracks[i] != e) continue;
				bool complete = e.Loop ? d > 0 && Math.Floor(e.TrackTime / d) > Math.Floor(before / d) : !e.m_Completed && e.TrackTime >= d;
				if (complete) { e.m_Completed = true; Complete?.Invoke(e); }
				if (e.Next != null && m_Tracks[i] == e && (complete || e.m_Completed && !e.Loop)) SetCurrent(i, e.Next);
			}
		}
	}
}
