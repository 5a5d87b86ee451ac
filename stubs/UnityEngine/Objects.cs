// Stand-in for Unity's engine (UnityEngine): objects, components, behaviours and the transform tree.
// Not Unity's code; written from its callers in src/ and example/. Host.cs runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Only a GameObject can be cloned in this stub, since any other object fails the cast;
		/// Unity also accepts a component, clones its object and returns the copy of that
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) { return Host.Clone((GameObject)original); }

		public static void Destroy(Object obj) { Host.Destroy(obj); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls the named method on every behaviour of this object, with the value when the method takes one.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				Host.Call(behaviour, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Host.routines.RemoveAll(r => r.owner == this); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { StartCoroutine(Repeat(methodName, time, repeatRate)); }

		IEnumerator Repeat(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				Host.Call(this, methodName, null);
				yield return new WaitForSeconds(repeatRate);
			}
		}
	}

	// Positions ignore rotation: a child's world position is its parent's plus the parent's world scale times its local position.
	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return mParent; }
			// The local position is kept, so the world position moves with the new parent; Unity's
			// parent setter keeps the world position instead.
			set
			{
				if (mParent != null)
					mParent.children.Remove(this);
				mParent = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 offset = point - position;
			Vector3 scale = lossyScale;
			return new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// Tested in x and y only: the game lies in the UI plane.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 middle = transform.position + Vector3.Scale(scale, center);
			Vector3 extents = Vector3.Scale(scale, size) / 2;
			min = middle - extents;
			max = middle + extents;
		}
	}

	public class Rigidbody : Component { }
	public class Camera : Behaviour { }
	public class AudioSource : Behaviour { }

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public float progress;
		public bool allowSceneActivation;
	}
}
