// Stand-in for the tween library DOTween (DG.Tweening): only DOTween.To for a Vector3, run by the
// engine stand-in's player loop.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // From the getter's value to endValue over duration seconds of scaled time, with OutQuad, DOTween's default ease.
        public static void To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            PlayerLoop.StartCoroutine(null, Run(getter(), setter, endValue, duration));
        }

        static IEnumerator Run(Vector3 startValue, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            for (float elapsed = 0; elapsed < duration;)
            {
                yield return null;
                elapsed += Time.deltaTime;
                float t = Math.Min(elapsed / duration, 1);
                setter(t < 1 ? startValue + (endValue - startValue) * (t * (2 - t)) : endValue);
            }
        }
    }
}
