// Stand-in for the Unity engine's player loop (not the engine itself): frames of fixed game time,
// Update, coroutines, the Escape key and animation events. The host (the start, the tests) runs
// the frames through Engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => 1f / 60f;
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class Animator : Component
	{
		// Animation events live in clip assets, so the host gives them: a state and the method
		// that its clip calls on the behaviours of the animator's object when it ends.
		public static readonly Dictionary<string, string> events = new Dictionary<string, string>();
		private const float clipLength = 0.25f;
		internal string eventMethod;
		internal float eventTime;

		public void Rebind() { eventMethod = null; }

		public void Play(string stateName)
		{
			events.TryGetValue(stateName, out eventMethod);
			eventTime = Time.time + clipLength;
		}
	}

	public static class Engine
	{
		private static readonly List<Coroutine> running = new List<Coroutine>();
		private static int frameCount;

		// What the host does: a key press is seen during the next frame.
		public static void PressKey(KeyCode key) => Input.pressed.Add(key);

		public static bool Busy =>
			running.Any(c => !c.done) || Input.pressed.Count > 0 || Animators().Any(a => a.eventMethod != null);

		// Runs frames until nothing is pending, at most ten seconds of game time.
		public static void RunUntilIdle()
		{
			for (int i = 0; i < 600 && Busy; i++) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			Input.down.UnionWith(Input.pressed);
			Input.pressed.Clear();

			foreach (GameObject gameObject in GameObject.all.ToArray()) {
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
					if (behaviour.live) behaviour.Send("Update");
				}
			}
			foreach (Coroutine c in running.ToArray()) {
				if (!c.done && Due(c)) Step(c);
			}
			foreach (Animator animator in Animators().Where(a => a.eventMethod != null && a.eventTime <= Time.time).ToArray()) {
				string method = animator.eventMethod;
				animator.eventMethod = null;
				if (!animator.gameObject.activeInHierarchy) continue;
				foreach (MonoBehaviour behaviour in animator.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
					behaviour.Send(method);
				}
			}
			foreach (Coroutine c in running.Where(c => !c.done && c.wait is WaitForEndOfFrame).ToArray()) {
				Step(c);
			}

			running.RemoveAll(c => c.done);
			Input.down.Clear();
		}

		private static IEnumerable<Animator> Animators() => GameObject.all.SelectMany(g => g.components.OfType<Animator>());

		private static bool Due(Coroutine c)
		{
			switch (c.wait) {
				case WaitForEndOfFrame _: return false;
				case WaitForSeconds _: return Time.time >= c.until - 0.0001f;
				case Coroutine inner: return inner.done;
				default: return frameCount > c.frame;
			}
		}

		// The body runs at once up to its first yield.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner)
		{
			foreach (Coroutine c in running.Where(c => c.owner == owner)) c.done = true;
		}

		private static void Step(Coroutine c)
		{
			if (!c.routine.MoveNext()) {
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frameCount;
			if (c.wait is WaitForSeconds seconds) c.until = Time.time + seconds.seconds;
		}
	}
}
