// A plain stand-in for the Unity engine, which cannot run here: only the members that the game's
// scripts call and the engine's part in example/ needs. Engine is the stand-in's own player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

// The tests count the objects of a scene.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo ("Tests")]

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		internal static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Degrees about z, then x, then y, as the engine turns its Euler angles.
		public static Quaternion Euler (Vector3 euler)
		{
			double h = Math.PI / 360;
			Quaternion qx = new Quaternion ((float)Math.Sin (euler.x * h), 0, 0, (float)Math.Cos (euler.x * h));
			Quaternion qy = new Quaternion (0, (float)Math.Sin (euler.y * h), 0, (float)Math.Cos (euler.y * h));
			Quaternion qz = new Quaternion (0, 0, (float)Math.Sin (euler.z * h), (float)Math.Cos (euler.z * h));
			return qy * qx * qz;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Copies only the object's own components, with no children and no parent, and keeps the
		/// name unchanged. Unity copies the whole hierarchy and adds "(Clone)" to the name.
		/// </summary>
		public static GameObject Instantiate (GameObject original)
		{
			GameObject copy = new GameObject (original.name);
			copy.layer = original.layer;
			copy.SetActive (original.activeSelf);
			copy.components.Clear ();
			foreach (Component component in original.components)
			{
				copy.Attach (component.CopyTo (copy));
			}
			return copy;
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Instantiate (original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();

		public int layer;
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public void SetActive (bool value)
		{
			// Only sets the flag, where Unity also calls OnEnable or OnDisable on the object's
			// scripts.
			activeSelf = value;
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			Attach (component);
			return component;
		}

		// A Transform replaces the one the object had, as a RectTransform does on a UI object.
		internal void Attach (Component component)
		{
			component.owner = this;
			if (component is Transform)
			{
				components.Remove (transform);
				transform = (Transform)component;
			}
			components.Add (component);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public T GetComponent<T> ()
		{
			return owner.GetComponent<T> ();
		}

		internal virtual Component CopyTo (GameObject target)
		{
			Component copy = (Component)MemberwiseClone ();
			copy.owner = target;
			return copy;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();

		/// <summary>
		/// Position and rotation are stored per object with no link to the parent, so moving or
		/// turning a parent leaves its children where they are, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add (this);
				}
			}
		}

		public Transform GetChild (int index)
		{
			return children[index];
		}

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler (eulers);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}

		internal override Component CopyTo (GameObject target)
		{
			Transform copy = (Transform)base.CopyTo (target);
			copy.parentTransform = null;
			copy.children = new List<Transform> ();
			return copy;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (Tuple.Create (this, methodName, Time.time + time));
		}

		// Like the engine, calls the message only where the script declares it.
		internal void Call (string methodName)
		{
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke (this, null);
			}
		}

		internal override Component CopyTo (GameObject target)
		{
			MonoBehaviour copy = (MonoBehaviour)base.CopyTo (target);
			copy.started = false;
			return copy;
		}
	}

	public class Mesh
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material;

		// Each renderer holds its own material, so a copy can be coloured apart from its original.
		internal override Component CopyTo (GameObject target)
		{
			Renderer copy = (Renderer)base.CopyTo (target);
			copy.material = new Material { mainTexture = material.mainTexture };
			return copy;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// Each collider is taken as a box centred on its object's position and sized by its scale.
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance)
		{
			// The box ignores the object's rotation, where Unity tests each collider's own shape
			// and orientation.
			List<RaycastHit> hits = new List<RaycastHit> ();
			foreach (GameObject go in Engine.objects.Where (o => o.activeInHierarchy))
			{
				Collider collider = go.GetComponent<Collider> ();
				if (collider != null && Meets (origin, direction, maxDistance, go.transform))
				{
					hits.Add (new RaycastHit { collider = collider });
				}
			}
			return hits.ToArray ();
		}

		static bool Meets (Vector3 origin, Vector3 direction, float maxDistance, Transform box)
		{
			float[] from = { origin.x, origin.y, origin.z };
			float[] way = { direction.x, direction.y, direction.z };
			float[] centre = { box.position.x, box.position.y, box.position.z };
			float[] half = { Math.Abs (box.localScale.x) / 2, Math.Abs (box.localScale.y) / 2, Math.Abs (box.localScale.z) / 2 };
			float near = 0, far = maxDistance;
			for (int axis = 0; axis < 3; axis++)
			{
				float low = centre[axis] - half[axis] - from[axis];
				float high = centre[axis] + half[axis] - from[axis];
				if (way[axis] == 0)
				{
					if (low > 0 || high < 0)
					{
						return false;
					}
					continue;
				}
				float a = low / way[axis], b = high / way[axis];
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			return near <= far;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.txt";
		static Dictionary<string, int> values;

		// Read at first use from the working folder, where Save leaves them for the next start.
		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int> ();
					if (File.Exists (FileName))
					{
						foreach (string line in File.ReadAllLines (FileName))
						{
							string[] pair = line.Split ('=');
							values[pair[0]] = int.Parse (pair[1], CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return Values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Values[key] = value;
		}

		public static void Save ()
		{
			File.WriteAllLines (FileName, Values.Select (pair => pair.Key + "=" + pair.Value.ToString (CultureInfo.InvariantCulture)));
		}

		public static void DeleteAll ()
		{
			values = new Dictionary<string, int> ();
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }

		// Ends the running scene's objects and pending Invokes, then has the engine build the new one.
		public static void LoadLevel (int index)
		{
			// The new scene is built during this call, where Unity finishes loading it on the next
			// frame.
			Engine.objects = new List<GameObject> ();
			Engine.invokes.Clear ();
			loadedLevel = index;
			Engine.LoadScene (index);
		}
	}

	// The stand-in's own player loop, not a Unity API.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>> ();

		// Builds the scene of the given build index.
		public static Action<int> LoadScene;

		// One frame: Start once for each newly active script, Update for each active one, then the
		// Invokes that have fallen due. A scene loaded on the way ends the frame.
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<GameObject> scene = objects;
			MonoBehaviour[] scripts = scene.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour script in scripts.Where (s => !s.started))
			{
				script.started = true;
				script.Call ("Start");
				if (objects != scene)
				{
					return;
				}
			}
			foreach (MonoBehaviour script in scripts)
			{
				script.Call ("Update");
				if (objects != scene)
				{
					return;
				}
			}
			foreach (Tuple<MonoBehaviour, string, float> due in invokes.Where (i => i.Item3 <= Time.time).ToArray ())
			{
				invokes.Remove (due);
				due.Item1.Call (due.Item2);
				if (objects != scene)
				{
					return;
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
