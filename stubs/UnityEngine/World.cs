// Stand-in for the engine's player loop: the one world of objects, their messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static int frame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Register(GameObject go)
		{
			go.registered = true;
			objects.Add(go);
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
				behaviours.Add(mb);
			foreach (Transform child in go.transform)
				Register(child.gameObject);
		}

		// Awake and OnEnable, or OnDisable, for the behaviours whose active and enabled state changed.
		internal static void Refresh(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				RefreshBehaviour(mb);
			foreach (Transform child in go.transform.Cast<Transform>().ToArray())
				Refresh(child.gameObject);
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (!mb || !mb.go.activeInHierarchy)
			{
				if (mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable");
				}
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb && mb.enabled != mb.live && mb.go.activeInHierarchy)
			{
				mb.live = mb.enabled;
				Call(mb, mb.live ? "OnEnable" : "OnDisable");
			}
		}

		// Calls a message found by reflection, private or inherited, the most derived one; exceptions are logged, as Unity does.
		internal static object Call(MonoBehaviour mb, string name)
		{
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			try
			{
				return m?.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + type.Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			// An inactive owner gets null silently here, whereas Unity logs an error that the
			// coroutine couldn't be started.
			if (routine == null || !owner.go.activeInHierarchy)
				return null;
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.frame = frame;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more)
				coroutines.Remove(c);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c))
					continue;
				if (!c.owner || !c.owner.go.activeInHierarchy)
				{
					coroutines.Remove(c);
					continue;
				}
				object wait = c.routine.Current;
				// A yielded Coroutine counts as ready on the next frame here, while Unity waits
				// until that nested coroutine finishes.
				bool ready = wait is WaitForEndOfFrame ? endOfFrame
					: !endOfFrame && c.frame < frame && (wait is AsyncOperation op ? op.isDone : wait is WWW www ? www.isDone : true);
				if (ready)
					Step(c);
			}
		}

		internal static void RunFrame()
		{
			frame++;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live && !mb.started)
				{
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine)
						StartCoroutine(mb, routine, null);
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live && mb.started)
					Call(mb, "Update");
			}
			foreach (var invoke in invokes.ToArray())
			{
				if (invoke.time <= Time.time)
				{
					invokes.Remove(invoke);
					if (invoke.owner)
						Call(invoke.owner, invoke.method);
				}
			}
			ResumeCoroutines(false);
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.live && mb.started)
					Call(mb, "LateUpdate");
			}
			ResumeCoroutines(true);
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Object.DestroyImmediate(obj);
			}
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (!go)
				return;
			foreach (Transform child in go.transform.Cast<Transform>().ToArray())
				DestroyGameObject(child.gameObject);
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable");
				}
				if (mb.awoken)
					Call(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			if (!(c is Transform))
				c.go.components.Remove(c);
		}

		// Copies the hierarchy and its components' fields, pointing references inside it at the copies.
		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false) { active = source.active, tag = source.tag };
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				// Copies every field, private and non-serialized ones too, while Unity's
				// Instantiate copies only serialized data and leaves other fields as the
				// constructor sets them.
				var copy = (Component)MemberwiseClone(c);
				if (copy is MonoBehaviour mb)
					mb.awoken = mb.live = mb.started = false;
				map[c] = go.AddInternal(copy);
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			go.transform.SetParent(parent, false);
			foreach (Transform child in source.transform)
				Clone(child.gameObject, go.transform, map);
			if (parent == null || !map.ContainsKey(parent))
			{
				foreach (Component copy in go.GetComponentsInChildren<Component>(true))
					Remap(copy, map);
			}
			return go;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object MemberwiseClone(object o) { return memberwiseClone.Invoke(o, null); }

		static void Remap(Component copy, Dictionary<Object, Object> map)
		{
			if (copy is Transform)
				return;
			for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(copy);
					// Only single references and arrays are remapped; Unity also remaps references
					// held in serialized lists and nested serializable classes.
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						f.SetValue(copy, mapped);
					else if (value is Object[] array && array.GetType().GetElementType().IsSubclassOf(typeof(Object)))
					{
						var copied = (Object[])array.Clone();
						for (int i = 0; i < copied.Length; i++)
						{
							if (copied[i] is Object item && map.TryGetValue(item, out Object mappedItem))
								copied[i] = mappedItem;
						}
						f.SetValue(copy, copied);
					}
				}
			}
		}

		internal static void LoadScene(string sceneName)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.dontDestroy).ToArray())
				DestroyGameObject(go);
			SceneManager.active = new Scene { name = sceneName };
		}
	}
}
