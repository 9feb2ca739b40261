// A plain stand-in for the Unity engine, not Unity itself: an animation plays one clip by name, until it is stopped or another plays.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	
	public enum WrapMode { Once = 1, Loop = 2 }
	
	public class AnimationClip : Object {
		
		public float length;
	}
	
	public class AnimationState {
		
		public string name;
		internal AnimationClip clip;
	}
	
	public class Animation : Component, IEnumerable {
		
		readonly List<AnimationState> states = new List<AnimationState>();
		string playing;
		public WrapMode wrapMode;
		
		public void AddClip(AnimationClip clip, string newName) {
			states.Add(new AnimationState { name = newName, clip = clip });
		}
		
		public void Play(string animation) {
			playing = animation;
		}
		
		public void Stop() {
			playing = null;
		}
		
		public bool IsPlaying(string name) {
			return playing == name;
		}
		
		public AnimationClip GetClip(string name) {
			return states.Find(state => state.name == name).clip;
		}
		
		// The states in the order their clips were added.
		public IEnumerator GetEnumerator() {
			return states.GetEnumerator();
		}
	}
}
