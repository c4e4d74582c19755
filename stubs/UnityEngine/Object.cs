// Stands in for the Unity engine: objects, components and the scene they live in.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// Takes the object, and everything under it, out of the scene.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				foreach (var child in GameObject.scene.Where(o => o.transform.parent == gameObject.transform).ToList())
				{
					Destroy(child);
				}
				GameObject.scene.Remove(gameObject);
				gameObject.components.ForEach(c => c.destroyed = true);
			}
			obj.destroyed = true;
		}

		// False for null and for a destroyed object, as in Unity.
		public static implicit operator bool(Object obj)
		{
			return obj is not null && !obj.destroyed;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		// An object under an inactive parent counts as inactive.
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		// A subtype matches: GetComponent<Collider2D> finds a CircleCollider2D.
		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the named method, private ones too, on every component that has it.
		public void SendMessage(string methodName, params object[] value)
		{
			foreach (var component in components.ToList())
			{
				component.Call(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool started;

		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		// Sends to this object, then to each parent in turn.
		public void SendMessageUpwards(string methodName, params object[] value)
		{
			for (var t = transform; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(methodName, value);
			}
		}

		internal void Call(string methodName, params object[] args)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
				null, args.Select(a => a.GetType()).ToArray(), null);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;
		public Transform parent;

		public void Rotate(float x, float y, float z)
		{
			eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis.x * angle, axis.y * angle, axis.z * angle);
		}
	}
}
