// Stand-in for the Unity 4 player loop: the scene's objects, the script lifecycle and messages,
// coroutines and invokes, Destroy, Instantiate, scene loads from the start's scene table, and
// blank placeholders for the art that the absent scene files held. The start (Player/) drives it
// one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene names in build order (index 0 is loaded first).</summary>
		public static string[] sceneNames = new string[0];
		/// <summary>The start's scene list: the builder of a named scene, or null when it has none.</summary>
		public static Func<string, Action> sceneTable = name => null;
		/// <summary>Set when the code loads a scene that the scene table does not have.</summary>
		public static string missingScene;
		/// <summary>Where printed lines go (the start's console).</summary>
		public static Action<string> output = Console.WriteLine;
		/// <summary>Every line printed since the last Reset, and the exceptions the scripts threw.</summary>
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> exceptions = new List<string>();
		/// <summary>Objects made by the scene list as prefabs during the current build.</summary>
		public static readonly List<GameObject> prefabs = new List<GameObject>();
		/// <summary>References the scene leaves at None (state a script sets as it plays): no placeholder
		/// fills them, in the scene or in what it instantiates, until the next scene replaces it.</summary>
		public static readonly HashSet<FieldInfo> leftNone = new HashSet<FieldInfo>();
		/// <summary>Raised at the start of each frame, after time advances (what arrived for a plug-in is handed on here).</summary>
		public static event Action FrameBegun;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly HashSet<MonoBehaviour> live = new HashSet<MonoBehaviour>();
		static string pendingLevel;
		static int building;
		static bool endOfFrame;

		internal class InvokeEntry
		{
			public MonoBehaviour owner; public string method; public double due; public float repeat;
		}

		// ---------------------------------------------------------------- world

		/// <summary>A fresh world: no objects, time and random numbers from their start.</summary>
		public static void Reset()
		{
			// The last world's objects are gone: a reference kept from it (a singleton's) compares equal to null.
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); loads.Clear();
			live.Clear(); prefabs.Clear(); log.Clear(); exceptions.Clear(); leftNone.Clear();
			pendingLevel = null; missingScene = null; building = 0;
			Time.Reset(); Random.Reseed(); Input.Reset(); Physics.Reset(); GUI.Reset();
			Application.loadedLevel = -1; Application.loadedLevelName = "";
		}

		public static void Print(string line)
		{
			log.Add(line);
			output(line);
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var text = e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n').Take(4));
			exceptions.Add(text);
			Print(text);
		}

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
		}

		/// <summary>Takes an object made by the scene list out of the scene: a prefab that Instantiate copies.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in Tree(go))
			{
				t.owner.inScene = false;
				objects.Remove(t.owner);
			}
			prefabs.Add(go);
			return go;
		}

		internal static bool IsOwn(Type t)
		{
			var a = t.Assembly.GetName().Name;
			return a != "UnityEngine" && a != "Plugins";
		}

		internal static List<Transform> Tree(GameObject go)
		{
			var list = new List<Transform>();
			var stack = new Stack<Transform>();
			stack.Push(go.transform);
			while (stack.Count > 0)
			{
				var t = stack.Pop();
				list.Add(t);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		internal static Type TypeNamed(string name)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (var t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("AddComponent: no script named " + name);
		}

		internal static T[] TypedArray<T>(List<Component> list, Type type)
		{
			var arr = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
			return (T[])(object)arr;
		}

		internal static void Collect(GameObject go, Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) into.Add(c);
			foreach (var child in go.transform.children.ToArray())
				if (includeInactive || child.owner.activeSelf) Collect(child.owner, type, includeInactive, into);
		}

		internal static Object[] FindObjects(Type type, bool includeInactive)
		{
			var list = new List<Object>();
			foreach (var go in objects.ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			var arr = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
			return (Object[])arr;
		}

		internal static GameObject Find(string path)
		{
			var parts = path.Trim('/').Split('/');
			foreach (var go in objects)
			{
				if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
				if (path.StartsWith("/") && go.transform.parentTransform != null) continue;
				var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null && t.owner.activeInHierarchy) return t.owner;
			}
			return null;
		}

		// ---------------------------------------------------------------- lifecycle

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (c is MonoBehaviour b && go.inScene && building == 0 && go.activeInHierarchy) Wake(b);
			return c;
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null, false);
			}
			if (b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy && live.Add(b))
				Call(b, "OnEnable", null, false);
		}

		static void Sleep(MonoBehaviour b)
		{
			if (live.Remove(b)) Call(b, "OnDisable", null, false);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			ActiveChanged(go, was);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || !go.inScene || building > 0) return;
			foreach (var t in Tree(go))
			{
				if (t.owner.activeInHierarchy != now) continue;
				foreach (var c in t.owner.components.ToArray())
				{
					if (!(c is MonoBehaviour b) || b.destroyed) continue;
					if (now) Wake(b);
					else
					{
						Sleep(b);
						coroutines.RemoveAll(co => co.owner == (object)b);
					}
				}
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value) return;
			b.enabledFlag = value;
			if (!(b is MonoBehaviour m) || !b.owner.inScene || building > 0 || !b.owner.activeInHierarchy) return;
			if (value) Wake(m); else Sleep(m);
		}

		/// <summary>Awake and OnEnable for every active script of the given objects (a built scene, a clone).</summary>
		static void WakeAll(IEnumerable<GameObject> gos)
		{
			foreach (var go in gos.ToArray())
			{
				if (go.destroyed || !go.inScene || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed && go.activeInHierarchy) Wake(b);
			}
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		static bool Fits(Type p, object arg)
		{
			if (arg == null) return !p.IsValueType;
			if (p.IsInstanceOfType(arg)) return true;
			return p.IsPrimitive && arg is IConvertible && arg.GetType().IsPrimitive;
		}

		/// <summary>Calls the named method of a script (any visibility, with or without the argument). False when it has none.</summary>
		internal static bool TryCall(Component target, string name, object arg, bool hasArg, bool startCoroutine, out object result)
		{
			result = null;
			MethodInfo chosen = null; object[] args = null;
			var ms = Methods(target.GetType(), name);
			if (hasArg)
				foreach (var m in ms)
				{
					var ps = m.GetParameters();
					if (ps.Length == 1 && Fits(ps[0].ParameterType, arg))
					{
						chosen = m;
						args = new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) };
						break;
					}
				}
			if (chosen == null)
				foreach (var m in ms)
					if (m.GetParameters().Length == 0) { chosen = m; args = new object[0]; break; }
			if (chosen == null && !hasArg)
				foreach (var m in ms)
				{
					var p = m.GetParameters()[0];
					if (p.HasDefaultValue || !p.ParameterType.IsValueType)
					{
						chosen = m; args = new[] { p.HasDefaultValue ? p.DefaultValue : null };
						break;
					}
				}
			if (chosen == null) return false;
			try
			{
				result = chosen.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e);
				return true;
			}
			if (startCoroutine && result is IEnumerator routine && target is MonoBehaviour mb)
				StartCoroutine(mb, routine, null);
			return true;
		}

		static void Call(Component target, string name, object arg, bool hasArg)
		{
			TryCall(target, name, arg, hasArg, true, out _);
		}

		internal static object CallMethod(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			return TryCall(target, name, arg, hasArg, false, out var result) ? result : null;
		}

		internal static void Send(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool any = false;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && TryCall(b, method, arg, hasArg, true, out _)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// ---------------------------------------------------------------- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.ready = null;
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); break; }
				if (!moved) { co.stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine other) { if (other.done) continue; co.ready = () => other.done; return; }
				if (y is AsyncOperation op) { if (op.isDone) continue; co.ready = () => op.isDone; return; }
				if (y is WaitForSeconds w) { double until = Time.now + w.seconds; co.ready = () => !endOfFrame && Time.now >= until - 1e-9; return; }
				int frame = Time.frameCount;
				if (y is WaitForEndOfFrame)
				{
					bool wasEnd = endOfFrame;
					co.ready = () => endOfFrame && (Time.frameCount > frame || !wasEnd);
					return;
				}
				co.ready = () => !endOfFrame && Time.frameCount > frame;
				return;
			}
			co.done = true;
		}

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				var b = co.owner;
				if (b.destroyed || !b.owner.activeInHierarchy) { co.done = true; continue; }
				if (co.ready == null || co.ready()) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var co in coroutines)
				if (co.owner == (object)owner && which(co)) co.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.now + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.now < inv.due - 1e-9) continue;
				if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
				Call(inv.owner, inv.method, null, false);
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void Destroy(Object obj, float delay)
		{
			if (Object.IsNull(obj)) return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				var tree = Tree(go);
				if (go.inScene && go.activeInHierarchy)
					foreach (var t in tree)
						if (t.owner.activeInHierarchy)
							foreach (var c in t.owner.components.ToArray())
								if (c is MonoBehaviour b) Sleep(b);
				foreach (var t in tree)
					foreach (var c in t.owner.components.ToArray())
						if (c is MonoBehaviour b && b.awoken && go.inScene) Call(b, "OnDestroy", null, false);
				foreach (var t in tree)
				{
					foreach (var c in t.owner.components) Forget(c);
					t.owner.destroyed = true;
					objects.Remove(t.owner);
				}
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
				if (comp is MonoBehaviour b)
				{
					Sleep(b);
					if (b.awoken) Call(b, "OnDestroy", null, false);
				}
				Forget(comp);
				comp.owner.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b)
			{
				live.Remove(b);
				foreach (var co in coroutines) if (co.owner == (object)b) co.done = true;
				invokes.RemoveAll(i => i.owner == (object)b);
			}
		}

		static void RunDestroys()
		{
			var due = pendingDestroy.Where(p => Time.now >= p.Value - 1e-9).ToList();
			foreach (var p in due)
			{
				pendingDestroy.Remove(p);
				DestroyNow(p.Key);
			}
		}

		internal static void KeepOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.owner.keepOnLoad = true;
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null) return CloneAsset(original);
			var map = new Dictionary<Object, Object>();
			var made = new List<GameObject>();
			var root = CloneTree(sourceGo.transform, null, map, made);
			root.owner.name = sourceGo.name + "(Clone)";
			foreach (var t in Tree(sourceGo))
				foreach (var c in t.owner.components)
					if (!(c is Transform) && map.TryGetValue(c, out var copy)) CopyFields(c, copy, map);
			root.localPos = position ?? sourceGo.transform.position;
			root.localRot = rotation ?? sourceGo.transform.rotation;
			FillPlaceholders(made);
			if (building == 0) WakeAll(made);
			return map[original];
		}

		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (var f in Fields(original.GetType(), true))
				f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static Transform CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			var go = new GameObject(src.owner.name, true)
			{
				tag = src.owner.tag, layer = src.owner.layer, activeSelfFlag = src.owner.activeSelfFlag,
				isPlaceholder = src.owner.isPlaceholder
			};
			made.Add(go);
			map[src.owner] = go;
			map[src] = go.transform;
			var t = go.transform;
			t.localPos = src.localPos; t.localRot = src.localRot; t.localScl = src.localScl;
			if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			foreach (var c in src.owner.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, copy);
				if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
				map[c] = copy;
			}
			foreach (var child in src.children.ToArray())
				if (!child.destroyed) CloneTree(child, t, map, made);
			return t;
		}

		/// <summary>The fields that Instantiate copies: a script's serialized ones, every field of a stand-in's type.</summary>
		static IEnumerable<FieldInfo> Fields(Type type, bool all)
		{
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsLiteral || (!all && f.IsInitOnly)) continue;
					if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!all && !Serializable(f.FieldType)) continue;
					yield return f;
				}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(src.GetType(), !IsOwn(src.GetType())))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
			var t = v.GetType();
			if (t.IsValueType || v is string || depth > 8) return v;
			if (v is Array arr)
			{
				var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}

		// ---------------------------------------------------------------- placeholders

		/// <summary>A blank object standing in for art: named after what needed it, in its owner's blank "Art"
		/// holder (so that a placeholder's parent is a blank too).</summary>
		internal static Transform Blank(string name, Transform parent)
		{
			if (parent != null && !parent.owner.isPlaceholder)
				parent = parent.children.Find(t => t.owner.isPlaceholder && t.owner.name == "Art") ?? BlankUnder("Art", parent);
			return BlankUnder(name, parent);
		}

		static Transform BlankUnder(string name, Transform parent)
		{
			var go = new GameObject(name, parent == null || parent.owner.inScene) { isPlaceholder = true };
			if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
			return go.transform;
		}

		/// <summary>Fills each serialized reference still unassigned with a blank of an engine or plug-in type.
		/// A reference to one of the project's scripts stays as the scene list left it: unassigned means none.
		/// A serialized field of one of the project's [Serializable] classes is never null, as Unity makes it.</summary>
		static void FillPlaceholders(List<GameObject> gos)
		{
			foreach (var go in gos.ToArray())
				foreach (var c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour)) continue;
					foreach (var f in Fields(c.GetType(), false))
					{
						if (f.IsDefined(typeof(HideInInspector), false) || leftNone.Contains(f)) continue;
						var ft = f.FieldType;
						if (ft.IsArray && IsReference(ft.GetElementType()))
						{
							if (!(f.GetValue(c) is Array arr)) continue;
							for (int i = 0; i < arr.Length; i++)
								if (Object.IsNull((Object)arr.GetValue(i)))
									arr.SetValue(Stand(ft.GetElementType(), f.Name + i, c.transform), i);
						}
						else if (IsReference(ft) && Object.IsNull((Object)f.GetValue(c)))
						{
							// Unity leaves an unassigned reference null; this stub puts a blank
							// object or component in it instead, unless Stand returns null for the
							// type.
							var value = Stand(ft, f.Name, c.transform);
							if (value != null) f.SetValue(c, value);
						}
						else if (ft.IsClass && !ft.IsArray && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly == c.GetType().Assembly
							&& IsOwn(ft) && f.GetValue(c) == null)
							f.SetValue(c, Activator.CreateInstance(ft, true));
					}
				}
		}

		/// <summary>A blank engine or plug-in component on a placeholder, with blanks for its own references.</summary>
		internal static Component AddBlank(GameObject go, Type type)
		{
			var c = AddComponent(go, type);
			FillPlaceholders(new List<GameObject> { go });
			return c;
		}

		static bool IsReference(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static Object Stand(Type t, string name, Transform owner)
		{
			if (IsOwn(t) || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)) return null;
			var blank = Blank(name, owner);
			if (t == typeof(GameObject)) return blank.owner;
			if (t == typeof(Transform)) return blank;
			if (t == typeof(Collider)) t = typeof(BoxCollider);
			if (t == typeof(Renderer)) t = typeof(MeshRenderer);
			return t.IsAbstract ? null : blank.owner.AddComponent(t);
		}

		// ---------------------------------------------------------------- scenes

		internal static void RequestLoad(string name) { pendingLevel = name; }

		internal static AsyncOperation RequestLoadAsync(string name, bool additive)
		{
			var op = new AsyncOperation { scene = name, additive = additive };
			loads.Add(op);
			return op;
		}

		/// <summary>Builds the named scene from the start's scene list: the old scene's objects go (but those
		/// kept on load), the new ones are built, given their placeholders, then woken. False when the list
		/// lacks it (missingScene says which).</summary>
		public static bool LoadScene(string name, bool additive = false)
		{
			var build = sceneTable(name);
			if (build == null)
			{
				missingScene = name;
				return false;
			}
			if (!additive)
			{
				foreach (var go in objects.ToArray())
					if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad) DestroyNow(go);
				pendingDestroy.Clear();
				leftNone.Clear();
			}
			var before = new HashSet<GameObject>(objects);
			building++;
			prefabs.Clear();
			try { build(); }
			finally { building--; }
			var made = objects.Where(o => !before.Contains(o)).ToList();
			var prefabParts = prefabs.SelectMany(p => Tree(p)).Select(t => t.owner).ToList();
			FillPlaceholders(made);
			FillPlaceholders(prefabParts);
			if (!additive)
			{
				Application.loadedLevelName = name;
				Application.loadedLevel = Array.IndexOf(sceneNames, name);
				Time.levelStart = Time.now;
			}
			WakeAll(objects.Where(o => !before.Contains(o)).ToList());
			return true;
		}

		// ---------------------------------------------------------------- the frame

		/// <summary>One frame of the player loop: time, Start, FixedUpdate and physics, Update, invokes and
		/// coroutines, the engine's own movers, LateUpdate, OnGUI, end-of-frame, destroys and scene loads.</summary>
		public static void Frame()
		{
			// Once a load has named a scene the table lacks, every later frame returns here and
			// nothing runs, unlike Unity, which reports the scene as missing and keeps playing the
			// current one.
			if (missingScene != null) return;
			Time.Advance();
			try { if (FrameBegun != null) FrameBegun(); }
			catch (Exception e) { LogException(e); }
			Input.BeginFrame();
			foreach (var b in Scripts())
				if (!b.started && live.Contains(b) && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start", null, false);
				}
			// FixedUpdate and the physics step run exactly once per frame while time is not
			// paused, whatever the frame's length, unlike Unity, which runs them zero or more
			// times a frame to keep pace with its fixed timestep.
			if (Time.timeScale > 0f)
			{
				ForEachLive("FixedUpdate");
				Physics.Step();
			}
			ForEachLive("Update");
			RunInvokes();
			RunCoroutines();
			NavMeshAgent.StepAll();
			Animation.StepAll();
			ForEachLive("LateUpdate");
			GUI.BeginFrame();
			ForEachLive("OnGUI");
			endOfFrame = true;
			try { RunCoroutines(); }
			finally { endOfFrame = false; }
			RunDestroys();
			Input.EndFrame();
			StepLoads();
		}

		static List<MonoBehaviour> Scripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				foreach (var c in go.components)
					if (c is MonoBehaviour b) list.Add(b);
			return list;
		}

		static void ForEachLive(string method)
		{
			foreach (var b in Scripts())
				if (b.started && !b.destroyed && live.Contains(b) && b.isActiveAndEnabled)
					Call(b, method, null, false);
		}

		static void StepLoads()
		{
			foreach (var op in loads.ToArray())
			{
				// Progress rises by a fixed 0.45 a frame, going 0, 0.45, 0.9 over two frames, and
				// the scene loads on the next frame with activation allowed, unlike Unity, where
				// progress follows the real background load.
				if (op.progress < 0.9f) op.progress = Mathf.Min(0.9f, op.progress + 0.45f);
				else if (op.allowSceneActivation)
				{
					loads.Remove(op);
					if (!LoadScene(op.scene, op.additive)) return;
					op.progress = 1f;
					op.isDone = true;
				}
			}
			if (pendingLevel != null)
			{
				var name = pendingLevel;
				pendingLevel = null;
				LoadScene(name);
			}
		}
	}
}
