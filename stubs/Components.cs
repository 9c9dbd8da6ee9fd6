// Stand-in for the Unity engine's built-in components: rendering state only (no drawing), cameras by a
// plain perspective projection, audio and animation that record what plays, and plain sphere physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public bool HasProperty(string property) { return floats.ContainsKey(property); }
		public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
		public void SetFloat(string property, float value) { floats[property] = value; }
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.camera;
					if (go.tag == "MainCamera" && c && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		float tanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Screen pixels from the lower left, with z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float half = Screen.width / 2f, halfH = Screen.height / 2f;
			return new Vector3(half + local.x / (local.z * tanHalf * aspect) * half, halfH + local.y / (local.z * tanHalf) * halfH, local.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			float half = Screen.width / 2f, halfH = Screen.height / 2f;
			Vector3 local = new Vector3((s.x - half) / half * tanHalf * aspect, (s.y - halfH) / halfH * tanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	/// <summary>A GUI image at a rectangle of screen pixels.</summary>
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		public void Play()
		{
			// Play only logs the clip's name and no sound is heard, unlike Unity.
			Debug.Log("[audio] " + name + " plays " + (clip ? clip.name : "nothing"));
		}
	}

	public class Animation : Behaviour
	{
		string playing;
		public void CrossFade(string clip) { playing = clip; }
		/// <summary>
		/// The last clip crossfaded counts as playing until another replaces it, unlike Unity,
		/// where a clip that is not looping stops when it ends.
		/// </summary>
		public bool IsPlaying(string clip) { return playing == clip; }
	}

	/// <summary>A sphere collider centred on its object.</summary>
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		internal static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				Collider c = go.collider;
				if (c && c.enabled && go.activeInHierarchy) list.Add(c);
			}
			return list;
		}

		static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

		/// <summary>Distance along the ray to the sphere's surface, or -1 when the ray misses it.</summary>
		static float Cast(Collider c, Vector3 origin, Vector3 dir)
		{
			Vector3 oc = origin - c.transform.position;
			float b = Vector3.Dot(oc, dir), disc = b * b - (Vector3.Dot(oc, oc) - c.radius * c.radius);
			if (disc < 0) return -1;
			float root = (float)Math.Sqrt(disc), t = -b - root;
			// A ray starting inside a sphere hits its far surface here, unlike Unity, whose
			// raycasts ignore colliders that contain the origin.
			return t >= 0 ? t : -b + root;
		}

		/// <summary>The nearest enabled collider on the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Live())
			{
				float t = Cast(c, ray.origin, ray.direction);
				if (t >= 0 && t < hit.distance)
					hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Live().FindAll(c => InMask(c, layerMask) && Vector3.Distance(position, c.transform.position) < radius + c.radius).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			Vector3 dir = (end - start).normalized;
			float length = Vector3.Distance(start, end);
			foreach (Collider c in Live())
			{
				float t = InMask(c, layerMask) ? Cast(c, start, dir) : -1;
				if (t >= 0 && t <= length) return true;
			}
			return false;
		}
	}
}
