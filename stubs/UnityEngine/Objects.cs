// Stand-in for the Unity engine: objects, game objects and the components that the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool dead;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object counts as false and equals null.</summary>
		public static implicit operator bool(Object o) { return (object)o != null && !o.dead; }

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = a, aliveB = b;
			return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Copies the object (or a component's object) with its components; gives back the copy of what was passed.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only the object's own components are copied, not its children. A copied script's
			// fields that point into the original still point there, whereas Unity clones the
			// hierarchy and remaps them.
			Component part = original as Component;
			GameObject source = part ? part.gameObject : (GameObject)original;
			GameObject copy = source.Copy(position, rotation);
			return part ? copy.components[source.components.IndexOf(part)] : (Object)copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Host.doomed.Add((GameObject)obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject;
			(g ? g : ((Component)target).gameObject).persistent = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in GameObject.Live())
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, persistent;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get; private set; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool kept { get { return persistent || transform.parent != null && transform.parent.gameObject.kept; } }

		/// <summary>Objects that are neither destroyed nor inactive, in creation order.</summary>
		internal static List<GameObject> Live() { return all.FindAll(g => g && g.activeInHierarchy); }

		/// <summary>
		/// Only an exact name matches, so a path with '/' finds nothing, unlike Unity.
		/// </summary>
		public static GameObject Find(string name) { return Live().Find(g => g.name == name); }

		/// <summary>
		/// An undefined tag just gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Live().Find(g => g.tag == tag); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) { return Attach((Component)Activator.CreateInstance(componentType)); }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable is sent here, unlike Unity.
			activeSelf = value;
			Host.WakeAll();
		}

		Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
			Host.WakeAll();
			return c;
		}

		internal GameObject Copy(Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(name + "(Clone)") { activeSelf = activeSelf, layer = layer, tag = tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
				if (!(c is Transform)) copy.Attach(c.Copy());
			return copy;
		}

		/// <summary>Destroys this object, its components and its children at once.</summary>
		internal void Kill()
		{
			dead = true;
			foreach (Component c in components) c.dead = true;
			foreach (Transform child in transform.Children()) child.gameObject.Kill();
			transform.parent = null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		/// <summary>This object's component first, then its descendants', depth first.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			// Inactive children are searched too, unlike Unity, which by default skips them.
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (!found) found = child.GetComponentInChildren<T>();
			return found;
		}

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if ((object)parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if ((object)value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.rotation.inverse * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : parentTransform.rotation.inverse * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		internal List<Transform> Children() { return new List<Transform>(children); }

		/// <summary>Turns about this transform's own axes.</summary>
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		/// <summary>Moves along this transform's own axes.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// The first step waits for the frame loop, after Update, unlike Unity, which runs it at
		/// once.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Host.routines.Add(new Host.Routine { owner = this, steps = routine }); }

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2 }

	public class Camera : Behaviour
	{
		public CameraClearFlags clearFlags;
		public float depth;
		public Color backgroundColor;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }

		internal bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
	}

	public class Canvas : Behaviour { }

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
	}
}
