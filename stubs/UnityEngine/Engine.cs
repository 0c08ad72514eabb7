// Plain stand-in of the Unity engine written for this project: the frame loop, message dispatch, coroutines, Invoke, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static int AssetDepth, DeferDepth, Frame;
        internal static string ActiveScene = "", PendingScene;
        internal static bool QuitRequested;
        internal static int ErrorCount;
        static float fixedAccum;

        sealed class Invocation { public MonoBehaviour owner; public string name; public float due, repeat; }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        // argc -1: a method taking no parameter, else one taking one (SendMessage, Invoke)
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out var cached)) return cached;
                MethodInfo found = null;
                for (int pass = 0; pass < 2 && found == null; pass++)
                {
                    int want = argc >= 0 ? argc : pass;
                    for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && found == null; t = t.BaseType)
                        foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                            if (m.Name == name && m.GetParameters().Length == want && !m.IsGenericMethodDefinition) { found = m; break; }
                    if (argc >= 0) break;
                }
                methodCache[key] = found;
                return found;
            }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args ?? new object[1]); }
            catch (Exception e) { LogException(e); return; }
            if (r is IEnumerator routine && !b.destroyed) StartCoroutine(b, routine);
        }

        internal static void Call(MonoBehaviour b, string message, int argc = 0, object[] args = null)
        {
            var m = FindMethod(b.GetType(), message, argc);
            if (m != null) Invoke(b, m, args);
        }

        // ---- registration, activation ----
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour m && !c.gameObject.isAsset) Behaviours.Add(m);
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (var c in t.children) Walk(c); }
            Walk(go.transform);
            return list;
        }

        // Awake (once) then OnEnable for every component of the active part of go's subtree, parent first, in component order.
        internal static void Activate(GameObject go)
        {
            if (DeferDepth > 0 || !go.Live) return;
            foreach (var g in Subtree(go))
                foreach (var c in g.components.ToArray())
                {
                    if (!g.activeInHierarchy || !g.Live) break;
                    if (c is Behaviour b) ActivateOne(b);
                }
        }

        internal static void ActivateOne(Behaviour b)
        {
            if (DeferDepth > 0 || b.destroyed || !b.gameObject.Live || !b.gameObject.activeInHierarchy) return;
            if (b is MonoBehaviour m)
            {
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                if (m.enabledFlag && !m.onEnabled && !m.destroyed && m.gameObject.activeInHierarchy) { m.onEnabled = true; Call(m, "OnEnable"); }
            }
            else if (b.enabledFlag && !b.onEnabled) { b.onEnabled = true; b.EngineEnabled(); }
        }

        internal static void DisableOne(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            if (b is MonoBehaviour m) Call(m, "OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            var all = Subtree(go);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b) DisableOne(b);
            StopCoroutines(all);
        }

        static void StopCoroutines(List<GameObject> gos)
        {
            var set = new HashSet<GameObject>(gos);
            foreach (var co in Coroutines) if (co.owner.gameObject == null || set.Contains(co.owner.gameObject)) co.done = true;
        }

        // ---- lookups ----
        internal static IEnumerable<GameObject> AllLive(bool activeOnly)
        {
            var result = new List<GameObject>();
            void Walk(Transform t)
            {
                var g = t.gameObject;
                if (g.destroyed || (activeOnly && !g.activeSelf)) return;
                result.Add(g);
                foreach (var c in t.children) Walk(c);
            }
            foreach (var r in Roots.ToArray()) Walk(r.transform);
            return result;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool firstOnly)
        {
            foreach (var g in AllLive(true))
            {
                if (type.IsInstanceOfType(g)) { yield return g; if (firstOnly) yield break; }
                foreach (var c in g.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) { yield return c; if (firstOnly) yield break; }
            }
        }

        internal static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (var g in AllLive(true))
            {
                if (g.name != parts[0] || (rooted && g.transform.parent != null)) continue;
                if (parts.Length == 1) return g;
                var t = g.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string name, bool upwards)
        {
            bool received = false;
            for (var t = go.transform; t != null; t = upwards ? t.parent : null)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour m) || m.destroyed) continue;
                    var mi = FindMethod(m.GetType(), name, -1);
                    if (mi == null) continue;
                    received = true;
                    Invoke(m, mi, null);
                }
            }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator sub) { co.stack.Push(sub); continue; }
                co.wait = y;
                co.yieldFrame = Frame;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            var y = co.wait;
            if (y is Coroutine other) return other.done;
            if (Frame <= co.yieldFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt;
            if (y is WaitUntil wu)
            {
                try { return wu.predicate(); }
                catch (Exception e) { LogException(e); co.done = true; return false; }
            }
            // Any other yield value, such as null, WaitForEndOfFrame or WaitForFixedUpdate,
            // resumes in the next frame's coroutine pass after Update; Unity resumes
            // WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the next
            // physics step.
            return true;
        }

        static void CoroutinePass()
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co) && !co.done) Advance(co);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, name = name, due = Time.time + time, repeat = repeat });
        }

        static void InvokePass()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { inv.repeat = -2; continue; }
                if (Time.time < inv.due) continue;
                if (inv.repeat > 0) inv.due += inv.repeat; else inv.repeat = -2;
                var m = FindMethod(inv.owner.GetType(), inv.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                else Invoke(inv.owner, m, null);
            }
            invokes.RemoveAll(i => i.repeat == -2);
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.NegativeInfinity));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = Subtree(go);
            if (go.Live && go.activeInHierarchy) Deactivate(go); else StopCoroutines(all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, "OnDestroy");
            if (go.destroyed) return;
            var p = go.transform.parent;
            if (p != null) p.children.Remove(go.transform); else Roots.Remove(go);
            foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            Physics.Forget(all);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b) DisableOne(b);
            if (c is MonoBehaviour m)
            {
                if (m.awoken) Call(m, "OnDestroy");
                foreach (var co in Coroutines) if (co.owner == m) co.done = true;
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        static void EndOfFrame()
        {
            for (int round = 0; round < 10; round++)
            {
                var due = new List<Object>();
                destroyQueue.RemoveAll(kv => { if (kv.Value <= Time.time || kv.Key.destroyed) { due.Add(kv.Key); return true; } return false; });
                if (due.Count == 0) break;
                foreach (var o in due) DestroyNow(o);
            }
            Behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- scenes ----
        internal static void LoadScene(string name)
        {
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            PendingScene = name;
        }

        internal static void DoLoadScene(string name)
        {
            PendingScene = null;
            foreach (var r in Roots.ToArray()) if (!r.persistent) DestroyNow(r);
            Behaviours.RemoveAll(b => b.destroyed);
            ActiveScene = name;
            Build(Scenes[name]);
        }

        // Runs a builder with Awake/OnEnable held back, then wakes everything built, as a scene load does.
        internal static void Build(Action build)
        {
            DeferDepth++;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { DeferDepth--; }
            if (DeferDepth == 0) foreach (var r in Roots.ToArray()) Activate(r);
        }

        // ---- frame ----
        static void StartPass()
        {
            foreach (var b in Behaviours.ToArray())
                if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
        }

        static void UpdatePass(string message)
        {
            foreach (var b in Behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, message);
        }

        internal static void Step(float deltaTime)
        {
            Frame++;
            Input.BeginFrame();
            float scaled = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.time += scaled;
            Time.deltaTime = scaled;
            StartPass();
            fixedAccum += scaled;
            int steps = 0;
            while (fixedAccum >= Time.fixedDeltaTime * 0.9999f && steps < 20)
            {
                fixedAccum -= Time.fixedDeltaTime;
                steps++;
                Time.deltaTime = Time.fixedDeltaTime;
                UpdatePass("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            // At most 20 fixed steps run per frame, and any time still owed is then dropped; Unity
            // bounds catch-up by Time.maximumDeltaTime instead of a step count.
            if (steps == 20) fixedAccum = 0;
            Time.deltaTime = scaled;
            StartPass();
            UpdatePass("Update");
            InvokePass();
            CoroutinePass();
            UpdatePass("LateUpdate");
            EndOfFrame();
            if (PendingScene != null) DoLoadScene(PendingScene);
            Input.EndFrame();
        }

        internal static void Quit()
        {
            // Quitting only sends OnApplicationQuit to awoken, undestroyed behaviours and sets a
            // flag; Unity goes on to send OnDisable and OnDestroy to the objects as it shuts down.
            foreach (var b in Behaviours.ToArray())
                if (b.awoken && !b.destroyed) Call(b, "OnApplicationQuit");
            QuitRequested = true;
        }

        internal static void Reset()
        {
            DeferDepth = 0;
            foreach (var r in Roots.ToArray()) DestroyNow(r);
            Roots.Clear(); Behaviours.Clear(); Coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            PendingScene = null; ActiveScene = ""; Frame = 0; fixedAccum = 0;
            Time.time = 0; Time.unscaledTime = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Input.Clear(); Physics.Clear(); PlayerPrefs.Unload();
            QuitRequested = false;
            ErrorCount = 0;
        }
    }
}
