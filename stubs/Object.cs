// Stand-in for the Unity engine: objects, game objects, components and transforms, with only the
// members that the game's scripts and its start call. It is not Unity's code and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { Check(); return objectName; }
			set { Check(); objectName = value; }
		}

		internal void Check()
		{
			if (destroyed)
				throw new MissingReferenceException("The object of type " + GetType().Name + " has been destroyed but you are still trying to access it.");
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Both Instantiate overloads cast the original to GameObject, so passing a component
		/// throws InvalidCastException here, unlike Unity, which clones the component's object and
		/// returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate((GameObject)original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Engine.Destroy(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform tr;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { Check(); return tr; }
		}

		public bool activeSelf
		{
			get { Check(); return active; }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			Check();
			if (active == value)
				return;
			active = value;
			if (value && Engine.running && activeInHierarchy)
				Engine.Wake(this, true);
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public T GetComponent<T>()
		{
			Check();
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			Check();
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			components.Add(c);
			if (Engine.running && activeInHierarchy)
				Engine.Wake(this, false);
			return c;
		}

		/// <summary>
		/// Matches only the whole name, unlike Unity, which treats a name containing '/' as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.Live().FirstOrDefault(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Live().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { Check(); return go; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public bool CompareTag(string t)
		{
			return gameObject.CompareTag(t);
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return transform.Tree().Where(t => t.go.activeInHierarchy).SelectMany(t => t.go.components.OfType<T>()).ToArray();
		}

		// Called on a copy that Instantiate made, for components that own state beyond their fields.
		internal virtual void Copied() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so setting it runs no enable or disable callbacks, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, unlike Unity, which returns a Coroutine that can later be passed to
		/// StopCoroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal IEnumerable<Transform> Tree()
		{
			return new[] { this }.Concat(children.ToArray().SelectMany(c => c.Tree()));
		}

		internal Vector3 lossyScale
		{
			get { return parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.position + parentTr.rotation * Vector3.Scale(parentTr.lossyScale, localPosition); }
			set { localPosition = parentTr == null ? value : Vector3.Unscale(Quaternion.Inverse(parentTr.rotation) * (value - parentTr.position), parentTr.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRotation : parentTr.rotation * localRotation; }
			set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value); }
		}

		// Keeps the world position and rotation, as Unity's SetParent does by default.
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTr != null)
				parentTr.children.Remove(this);
			parentTr = p;
			if (p != null)
				p.children.Add(this);
			position = pos;
			rotation = rot;
		}

		public void Rotate(Vector3 eulers)
		{
			rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			if ((worldPosition - position).sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}
	}
}
