// Stand-in for Unity's coroutines and yield instructions (UnityEngine): Coroutine, WaitForSeconds,
// WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation, WWW (local files only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_Frame;
		internal double m_Until;
		internal bool m_Done;
	}

	// Reads the file a URL or path names at once: isDone is true when the constructor returns.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>
		/// Any other URL or path is read from disk right here in the constructor; Unity's WWW loads
		/// in the background and finishes on a later frame.
		/// </summary>
		public WWW(string url)
		{
			// An http or https URL is never fetched in this stub: it only sets error and leaves
			// bytes null. Unity's WWW downloads it over the network.
			if (url.StartsWith("http://") || url.StartsWith("https://")) { error = "Cannot resolve destination host"; return; }
			var path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = "Couldn't open file " + path + ": " + e.Message; }
		}
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return !isDone; } }
		public void Dispose() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine)
		{
			for (int i = s_Running.Count - 1; i >= 0; i--)
			{
				var c = s_Running[i];
				if (ReferenceEquals(c.m_Owner, owner) && (co == null && routine == null || c == co || c.m_Routine == routine)) Finish(c);
			}
		}

		internal static void Clear() { s_Running.Clear(); }

		static void Finish(Coroutine co) { co.m_Done = true; s_Running.Remove(co); }

		// Runs the coroutine to its next real wait; nested enumerators run inside it.
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				var top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_Frame = Time.frameCount;
				if (y is WaitForSeconds w) co.m_Until = Time.s_Time + w.m_Seconds;
				return;
			}
		}

		// One pass over the waiting coroutines: the frame's pass, or the end-of-frame pass.
		internal static void Run(bool endOfFrame)
		{
			foreach (var co in s_Running.ToArray())
			{
				if (co.m_Done) continue;
				var owner = co.m_Owner;
				if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var y = co.m_Wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.m_Frame >= Time.frameCount) return false;
			if (y is WaitForSeconds) return Time.s_Time >= co.m_Until - 1e-6;
			if (y is AsyncOperation op) return op.isDone;
			if (y is Coroutine c) return c.m_Done;
			return true;
		}
	}
}
