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

    public class Tweener
    {
        readonly DOGetter<Vector3> m_Getter;
        readonly DOSetter<Vector3> m_Setter;
        readonly Vector3 m_End;
        readonly float m_Duration;
        Vector3 m_Start;
        float m_Elapsed = -1;
        bool m_Unscaled, m_AutoKill = true;
        TweenCallback m_OnUpdate;

        internal Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
        {
            m_Getter = getter; m_Setter = setter; m_End = end; m_Duration = duration;
        }

        public Tweener SetUpdate(bool isIndependentUpdate) { m_Unscaled = isIndependentUpdate; return this; }
        public Tweener OnUpdate(TweenCallback action) { m_OnUpdate = action; return this; }
        public Tweener SetAutoKill(bool autoKillOnCompletion) { m_AutoKill = autoKillOnCompletion; return this; }
        public void Kill() { DOTween.s_Tweens.Remove(this); }

        internal void Tick()
        {
            if (m_Elapsed < 0)
            {
                m_Start = m_Getter();
                m_Elapsed = 0;
            }
            m_Elapsed += m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = m_Duration <= 0 ? 1f : Mathf.Clamp01(m_Elapsed / m_Duration);
            m_Setter(Vector3.Lerp(m_Start, m_End, t));
            m_OnUpdate?.Invoke();
            if (t >= 1f && m_AutoKill) Kill();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> s_Tweens = new List<Tweener>();
        static bool s_Hooked;

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                Engine.OnTweenUpdate += () => { foreach (var tween in s_Tweens.ToArray()) if (s_Tweens.Contains(tween)) tween.Tick(); };
                Engine.OnReset += () => s_Tweens.Clear();
            }
            var tweener = new Tweener(getter, setter, endValue, duration);
            s_Tweens.Add(tweener);
            return tweener;
        }

        public static int KillAll()
        {
            int count = s_Tweens.Count;
            s_Tweens.Clear();
            return count;
        }
    }
}
