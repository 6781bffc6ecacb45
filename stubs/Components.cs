// Stand-in for the Unity engine: the built-in components that the game's scripts use, holding only
// the state the scripts read and write. Not Unity's code; nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Like Unity's, the getter and the setter copy the distances.
		float[] cullDistances = new float[32];
		public float[] layerCullDistances { get => (float[])cullDistances.Clone(); set => cullDistances = (float[])value.Clone(); }
	}

	public class Rigidbody : Component
	{
		public bool useGravity;
		public Vector3 velocity;

		// A force of one fixed step on a body of mass 1; nothing moves the body by its velocity.
		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * Time.fixedDeltaTime;
		}
	}

	// A box of size, scaled by its object, centred on the object's position and never turned.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;

	}

	// impulse is the vector from this body to the other one.
	public class Collision
	{
		public readonly GameObject gameObject;
		public readonly Vector3 impulse;

		public Collision(GameObject gameObject, Vector3 impulse)
		{
			this.gameObject = gameObject;
			this.impulse = impulse;
		}
	}

	public enum WrapMode
	{
		Default,
		Once,
		Loop
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public float length = 1;
		public WrapMode wrapMode;
		internal float time;
	}

	// Clips are named states of a set length; one plays at a time and a clip that does not loop
	// stops at its end.
	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public void AddClip(string name)
		{
			states[name] = new AnimationState { name = name };
		}

		public AnimationState this[string name]
		{
			get { return states.TryGetValue(name, out AnimationState s) ? s : null; }
		}

		public string clip
		{
			get { return playing?.name; }
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			if (s != playing)
				s.time = 0;
			playing = s;
			return true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		public bool IsPlaying(string name)
		{
			return playing != null && playing.name == name;
		}

		public IEnumerator GetEnumerator()
		{
			return states.Values.GetEnumerator();
		}

		internal override void Copied()
		{
			states = states.Values.ToDictionary(s => s.name, s => new AnimationState { name = s.name, speed = s.speed, length = s.length, wrapMode = s.wrapMode });
			playing = null;
		}

		void Update()
		{
			if (playing == null)
				return;
			playing.time += Time.deltaTime * playing.speed;
			if (playing.wrapMode != WrapMode.Loop && playing.time >= playing.length)
				playing = null;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool v) && v;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class SkinnedMeshRenderer : Component
	{
	}

	public class MeshRenderer : Component
	{
	}

	public class MeshFilter : Component
	{
	}
}
