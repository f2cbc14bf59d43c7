// Stand-in for the UnityEngine core (Unity 4 API): game objects, components, transforms,
// renderers, colliders, audio and the MonoBehaviour lifecycle (Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy, coroutines, Invoke) driven by Player's frame loop (UnityEngine.Player.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>
		/// A game object is copied with its whole tree and components; Awake and OnEnable run on the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject g = original as GameObject;
			return g != null ? Engine.Clone(g) : (Object)original.MemberwiseClone();
		}

		/// <summary>
		/// Destroyed at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.destroyQueue.Add(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.Root.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, panel, keep, destroyed;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene)
			{
				Engine.roots.Add(this);
			}
		}

		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal GameObject Root
		{
			get { return transform.parent == null ? this : transform.parent.gameObject.Root; }
		}

		/// <summary>
		/// Runs OnEnable/Awake or OnDisable on the scripts of this object and its children as needed.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelf != value)
			{
				activeSelf = value;
				Engine.Refresh(this);
			}
		}

		/// <summary>
		/// An engine or GUI component the object lacks is created on demand (a Renderer as a
		/// MeshRenderer); the project's own scripts exist only if the scene lists them.
		/// </summary>
		public T GetComponent<T>()
		{
			return (T)(object)Get(typeof(T), true);
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)(Find(typeof(T)) ?? Get(typeof(T), true));
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				Engine.SetLive(m, Engine.IsLive(this));
			}
			return c;
		}

		internal Component Get(Type t, bool create)
		{
			foreach (Component c in components)
			{
				if (t.IsInstanceOfType(c))
				{
					return c;
				}
			}
			if (!create || t.Assembly != typeof(GameObject).Assembly || t.IsInterface)
			{
				return null;
			}
			if (t == typeof(Renderer))
			{
				t = typeof(MeshRenderer);
			}
			return t.IsAbstract ? null : AddComponent(t);
		}

		internal Component Find(Type t)
		{
			Component c = Get(t, false);
			for (int i = 0; c == null && i < transform.children.Count; i++)
			{
				c = transform.children[i].gameObject.Find(t);
			}
			return c;
		}

		/// <summary>
		/// The first active object with this name or path ("Parent/Child"), or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.FindAll(name).FirstOrDefault(g => g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		/// <summary>
		/// A field-by-field copy for Instantiate; references into the copied tree are re-pointed afterwards.
		/// </summary>
		internal virtual Component CloneFor(GameObject g)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Detach();
				if (value != null)
				{
					Link(value);
				}
				else
				{
					Engine.roots.Add(gameObject);
				}
				Engine.Refresh(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// A child by name, or a descendant by "child/grandchild" path; inactive ones too.
		/// </summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		internal void Link(Transform p)
		{
			parentTransform = p;
			p.children.Add(this);
		}

		internal void Detach()
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			else
			{
				Engine.roots.Remove(gameObject);
			}
			parentTransform = null;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null)
				{
					Engine.SetLive(m, value && Engine.IsLive(gameObject));
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool live, awoken, started;

		/// <summary>
		/// Runs the routine up to its first yield now; the frame loop resumes it.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Engine.StartCoroutine(this, Engine.Call(this, methodName, value) as IEnumerator, methodName);
		}

		/// <summary>
		/// Stops every coroutine this behaviour started.
		/// </summary>
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines)
			{
				if (c.owner == this)
				{
					c.done = true;
				}
			}
		}

		/// <summary>
		/// Stops the coroutines this behaviour started by that method name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines)
			{
				if (c.owner == this && c.name == methodName)
				{
					c.done = true;
				}
			}
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.now + time });
		}

		internal override Component CloneFor(GameObject g)
		{
			MonoBehaviour m = (MonoBehaviour)base.CloneFor(g);
			m.live = m.awoken = m.started = false;
			return m;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal bool done;
		internal int frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material instance;

		public Material material
		{
			get { return instance ?? (instance = new Material { name = gameObject.name }); }
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Animator : Behaviour
	{
		internal string state;

		public void Play(string stateName)
		{
			state = stateName;
		}
	}

	public class AnimationClip : Object
	{
	}

	/// <summary>
	/// A blank clip; a placeholder lasts one second.
	/// </summary>
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		double playingUntil = -1;

		public bool isPlaying { get { return Time.now < playingUntil; } }

		public void Play()
		{
			Debug.Log("AudioSource.Play " + (clip == null ? "(no clip)" : clip.name));
			playingUntil = Time.now + (clip == null ? 0 : clip.length);
		}
	}
}
