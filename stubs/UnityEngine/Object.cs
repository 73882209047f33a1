// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (obj)
				World.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject go)
				World.DestroyGameObject(go);
			else if (obj is Component c && c)
				World.DestroyComponent(c);
			else if (obj)
				obj.destroyed = true;
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = World.Clone(source, parent, map);
			clone.name = source.name + "(Clone)";
			World.Register(clone);
			World.Refresh(clone);
			return (T)map[original];
		}

		public static Object FindObjectOfType(Type type)
		{
			return World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => c && type.IsInstanceOfType(c));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.dontDestroy = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, dontDestroy, registered;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			AddInternal(new Transform());
			if (register)
				World.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return registered && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			World.Refresh(this);
		}

		internal Component AddInternal(Component c)
		{
			c.go = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddInternal((Component)Activator.CreateInstance(type));
			if (c is MonoBehaviour mb)
			{
				World.behaviours.Add(mb);
				World.RefreshBehaviour(mb);
			}
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t)
				Collect(child, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			bool root = name.StartsWith("/");
			// A name with '/' after its start is matched whole here, whereas Unity's Find treats
			// it as a path through the hierarchy.
			return World.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name.TrimStart('/') && (!root || g.transform.parent == null));
		}

		public void SendMessage(string methodName)
		{
			// A message that no behaviour defines passes silently here, while Unity's SendMessage
			// by default logs an error that it has no receiver.
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				World.Call(mb, methodName);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		bool enabledSelf = true;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				enabledSelf = value;
				if (this is MonoBehaviour mb)
					World.RefreshBehaviour(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return World.StartCoroutine(this, (IEnumerator)World.Call(this, methodName), methodName); }

		public void StopCoroutine(string methodName) { World.coroutines.RemoveAll(c => c.owner == this && c.name == methodName); }


		public void Invoke(string methodName, float time) { World.invokes.Add((this, methodName, Time.time + time)); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal int frame;
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
