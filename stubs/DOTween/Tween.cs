// Stand-in for DOTween (DG.Tweening): a real replacement; tweens, sequences, delays, loops and callbacks run over game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Fast is defined, unlike DOTween, which also has FastBeyond360, WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal float duration;
        internal TweenCallback onComplete, onUpdate;
        internal bool isSequenced, started, complete, killed;
        internal float elapsed;
        int m_CompletedLoops;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal abstract void Startup();
        // Sets the targets at a position inside one loop; restart = a new loop begins.
        internal abstract void Apply(float loopPosition, bool restart);
        internal abstract bool TargetGone();

        // Moves to a position (loops included, delay excluded), firing OnUpdate and OnComplete.
        internal void Goto(float position)
        {
            if (complete) return;
            if (!started) { started = true; Startup(); }
            bool done = position >= FullDuration - 1e-5f || duration <= 0;
            if (done) position = duration <= 0 ? 0 : FullDuration;
            int loop = done ? Math.Max(loops, 1) - 1 : (int)(position / duration);
            while (m_CompletedLoops < loop)
            {
                Apply(duration, false);
                m_CompletedLoops++;
                Apply(0, true);
            }
            Apply(done ? duration : position - loop * duration, false);
            if (onUpdate != null) onUpdate();
            if (done)
            {
                complete = true;
                if (onComplete != null) onComplete();
            }
        }

        internal void Rewind()
        {
            complete = false;
            m_CompletedLoops = 0;
            if (started) Apply(0, true);
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object m_Target;
        readonly Func<Action<float>> m_Setup;
        Action<float> m_Set;

        // setup runs when the tween starts: it reads the start value and returns the setter for a 0..1 progress.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            m_Target = target;
            this.duration = duration;
            m_Setup = setup;
            DOTween.Add(this);
        }

        internal override void Startup() { m_Set = m_Setup(); }
        internal override void Apply(float loopPosition, bool restart) { m_Set(duration <= 0 ? 1 : loopPosition / duration); }
        internal override bool TargetGone() { return m_Target == null; }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { DOTween.Add(this); }

        internal void Add(Tween t)
        {
            t.isSequenced = true;
            if (t.loops < 0) t.loops = 1;
            float at = duration + t.delay;
            t.delay = 0;
            m_Items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = at + t.FullDuration;
        }

        internal override void Startup() { }

        internal override void Apply(float loopPosition, bool restart)
        {
            if (restart)
                for (int i = m_Items.Count - 1; i >= 0; i--) m_Items[i].Value.Rewind();
            foreach (var item in m_Items)
                if (loopPosition >= item.Key) item.Value.Goto(loopPosition - item.Key);
        }

        internal override bool TargetGone()
        {
            foreach (var item in m_Items)
                if (item.Value.TargetGone()) return true;
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence() { return new DG.Tweening.Sequence(); }

        internal static void Add(Tween t)
        {
            // Tweens are advanced by the host's Player.FrameUpdate, not by a DOTween update
            // object, so they move only while that event is raised.
            Player.FrameUpdate -= Tick;
            Player.FrameUpdate += Tick;
            s_Tweens.Add(t);
        }

        // Runs once a frame (Player.FrameUpdate); tweens made during it start next frame.
        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var t in s_Tweens.ToArray())
            {
                if (t.isSequenced || t.killed || t.complete) continue;
                try
                {
                    if (t.TargetGone()) { t.killed = true; continue; }
                    float step = dt;
                    if (t.delay > 0)
                    {
                        t.delay -= dt;
                        if (t.delay > 0) continue;
                        step = -t.delay;
                        t.delay = 0;
                    }
                    t.elapsed += step;
                    t.Goto(t.elapsed);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogException(e);
                }
            }
            s_Tweens.RemoveAll(t => t.isSequenced || t.killed || t.complete);
        }
    }
}
