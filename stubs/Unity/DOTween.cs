// Stand-in for the DOTween plug-in (namespace DG.Tweening): DORotate turns a transform with the
// frames, from its angle to the target over the duration, and SetLoops(-1) repeats it without end.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode
    {
        FastBeyond360
    }

    public enum Ease
    {
        Linear
    }

    public class Tweener
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private readonly Transform target;
        private readonly Vector3 from;
        private readonly Vector3 to;
        private readonly float duration;
        private int loops = 1;
        private float elapsed;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            from = target.eulerAngles;
            this.to = to;
            this.duration = duration;
            tweens.Add(this);
        }

        // Linear is the only ease here.
        public Tweener SetEase(Ease ease) => this;

        public Tweener SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToList())
            {
                tween.elapsed += deltaTime;
                bool done = !tween.target || tween.loops >= 0 && tween.elapsed >= tween.duration * tween.loops;
                float t = done ? 1f : tween.elapsed % tween.duration / tween.duration;
                if (tween.target)
                    tween.target.eulerAngles = new Vector3(tween.from.x + (tween.to.x - tween.from.x) * t,
                        tween.from.y + (tween.to.y - tween.from.y) * t, tween.from.z + (tween.to.z - tween.from.z) * t);
                if (done)
                    tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The mode argument is not read, while DOTween uses it to choose how the rotation is
        /// computed; here each Euler angle always moves straight from its start value to the
        /// target.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) => new Tweener(target, endValue, duration);
    }
}
