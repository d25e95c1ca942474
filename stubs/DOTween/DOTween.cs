// Stand-in for DOTween (DG.Tweening): DOTween.To moves a value linearly to its end over the
// duration, once per frame (on unscaled time with SetUpdate(true)), calling OnUpdate; a tween is
// removed by Kill, KillAll, or on completion when it auto-kills.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public class Tween
    {
        internal bool m_Unscaled, m_AutoKill = true, m_Killed;
        internal TweenCallback m_OnUpdate;

        public void Kill() { m_Killed = true; DOTween.s_Tweens.Remove(this); }

        internal virtual bool Tick(float dt) { return true; }
    }

    public class Tweener : Tween
    {
        public Tweener SetUpdate(bool isIndependentUpdate) { m_Unscaled = isIndependentUpdate; return this; }
        public Tweener OnUpdate(TweenCallback action) { m_OnUpdate = action; return this; }
        public Tweener SetAutoKill(bool autoKillOnCompletion) { m_AutoKill = autoKillOnCompletion; return this; }
    }

    class Tweener<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly T m_End;
        readonly float m_Duration;
        readonly System.Func<T, T, float, T> m_Lerp;
        T m_Start;
        float m_Elapsed = -1;

        public Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, System.Func<T, T, float, T> lerp)
        {
            m_Getter = getter; m_Setter = setter; m_End = end; m_Duration = duration; m_Lerp = lerp;
        }

        /// <summary>Returns whether the tween has reached its end.</summary>
        internal override bool Tick(float dt)
        {
            if (m_Elapsed < 0)
            {
                m_Start = m_Getter();
                m_Elapsed = 0;
            }
            m_Elapsed += dt;
            float t = m_Duration <= 0 ? 1f : Mathf.Clamp01(m_Elapsed / m_Duration);
            m_Setter(m_Lerp(m_Start, m_End, t));
            m_OnUpdate?.Invoke();
            return t >= 1f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        static bool s_Hooked;

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new Tweener<Vector3>(getter, setter, endValue, duration, Vector3.Lerp));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Tweener<float>(getter, setter, endValue, duration, Mathf.Lerp));
        }

        public static int KillAll()
        {
            int count = s_Tweens.Count;
            foreach (var t in s_Tweens) t.m_Killed = true;
            s_Tweens.Clear();
            return count;
        }

        static Tweener Add(Tweener tween)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Engine.OnTweenUpdate += Update;
                Engine.OnReset += () => s_Tweens.Clear();
            }
            s_Tweens.Add(tween);
            return tween;
        }

        static void Update()
        {
            foreach (var tween in s_Tweens.ToArray())
            {
                if (tween.m_Killed) continue;
                if (tween.Tick(tween.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime) && tween.m_AutoKill) tween.Kill();
            }
        }
    }
}
