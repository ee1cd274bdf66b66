// Stand-in for the engine (Unity): physics that is not simulated, a camera, renderers that draw nothing,
// sound with no device (Play prints the clip's name), scene loading, the event system and the UI image.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public struct LayerMask
	{
		/// <summary>The project's layer names, by index.</summary>
		public static string[] layerNames = { "Default" };
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);
		public static int GetMask(params string[] names) => names.Sum(n => 1 << NameToLayer(n));
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void MovePosition(Vector3 target) => position = target;
		public void AddForce(Vector3 force) => velocity += force;
	}

	public class ConfigurableJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		/// <summary>Distance along the ray to the first point inside the collider, or null.</summary>
		internal abstract float? Hit(Ray ray);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float? Hit(Ray ray)
		{
			Vector3 o = ray.origin - transform.position;
			float b = Vector3.Dot(o, ray.direction), c = Vector3.Dot(o, o) - radius * radius, disc = b * b - c;
			if (disc < 0) return null;
			float t = -b - MathF.Sqrt(disc);
			if (t < 0) t = -b + MathF.Sqrt(disc);
			return t < 0 ? null : t;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override float? Hit(Ray ray)
		{
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], low = transform.position[i] - size[i] / 2, high = low + size[i];
				if (d == 0)
				{
					if (o < low || o > high) return null;
					continue;
				}
				float t1 = (low - o) / d, t2 = (high - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : null;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on an active object whose layer is in the mask; triggers only with Collide.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Engine.objects.Where(go => go.active && (layerMask >> go.layer & 1) != 0).SelectMany(go => go.components.OfType<Collider>()))
			{
				if (!c.enabled || (c.isTrigger && queryTriggerInteraction != QueryTriggerInteraction.Collide)) continue;
				float? t = c.Hit(ray);
				if (t <= best)
				{
					best = t.Value;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * best, collider = c };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.objects.Where(go => go.active).SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

		/// <summary>Looks straight along +z, one screen pixel to one world unit.</summary>
		public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), new Vector3(0, 0, 1));
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		Vector3[] positions = new Vector3[0];
		public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Plays nothing: Play prints the clip's name; a source that does not loop stops once its clip's length has passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool loop;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		float _volume = 1, startTime;
		bool playing;

		public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
		public bool isPlaying => playing && (loop || Time.time - startTime < (clip ? clip.length : 0));

		public void Play()
		{
			Console.WriteLine("sound: " + (clip ? clip.name : ""));
			playing = true;
			startTime = Time.time;
		}

		public void Stop() => playing = false;
	}

	public class AsyncOperation
	{
		internal int frame;
		public bool isDone => Time.frameCount > frame;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>Scenes are not written: the example builds their objects, and a load is done one frame later.</summary>
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => new AsyncOperation { frame = Time.frameCount };
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current;
		/// <summary>Whether the pointer is over a UI element, set by the example and the tests.</summary>
		public bool pointerOverGameObject;

		public EventSystem() { current = this; }
		public bool IsPointerOverGameObject() => pointerOverGameObject;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color;
	}
}
