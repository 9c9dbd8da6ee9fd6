// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		// As in Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = !a, bGone = !b;
			if (aGone || bGone) return aGone && bGone;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Components of that type on active objects, as an array of that element type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					found.AddRange(go.components.FindAll(c => type.IsInstanceOfType(c)));
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool _active = true;

		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = Attach(new T());
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !Engine.building && activeInHierarchy)
				Engine.Wake(mb);
			return c;
		}

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SetActive(bool value) { Engine.ChangeActive(this, () => _active = value); }

		public void SetActiveRecursively(bool value) { Engine.ChangeActive(this, () => SetAll(transform, value)); }

		static void SetAll(Transform t, bool value)
		{
			t.gameObject._active = value;
			foreach (Transform child in t.children) SetAll(child, value);
		}

		/// <summary>Calls the method on every script of this object, enabled or not.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// This stub also sends to inactive objects and stays silent when no script has the
			// method; Unity skips inactive objects and logs an error by default.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) Engine.Call(mb, methodName, value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name) { return Engine.objects.Find(go => go.name == name && go.activeInHierarchy); }
		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public virtual bool enabled { get { return _enabled; } set { _enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public override bool enabled
		{
			get { return base.enabled; }
			set
			{
				bool was = base.enabled;
				base.enabled = value;
				if (was != value && awoken && gameObject.activeInHierarchy)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		/// <summary>Runs the routine at once up to its first yield; the engine resumes it from then on.</summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopRoutines(this); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// World position and rotation ignore every parent's localScale in this stub, unlike
			// Unity, where a scaled parent also scales the child's offset.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
