// Stand-in for the DOTween tweening library: the DO* shortcuts on Transform and Rigidbody, all linear.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // snapping is accepted and ignored (the scripts always pass false).
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            // Moves linearly, unlike DOTween, whose default ease is OutQuad.
            return new Tweener(target, duration, k => target.position = Mix(from, endValue, k));
        }

        public static Tweener DOMove(this Rigidbody target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.transform.position;
            // Sets the transform directly, where DOTween's Rigidbody shortcut moves the body
            // through MovePosition.
            return new Tweener(target, duration, k => target.transform.position = Mix(from, endValue, k));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return new Tweener(target, duration, k => target.localPosition = Mix(from, endValue, k));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tweener(target, duration, k => target.localScale = Mix(from, endValue, k));
        }

        // Each angle turns the short way round to its end value.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.localEulerAngles;
            Vector3 turn = new Vector3(ShortTurn(from.x, endValue.x), ShortTurn(from.y, endValue.y), ShortTurn(from.z, endValue.z));
            return new Tweener(target, duration, k => target.localEulerAngles = k >= 1f ? endValue : from + turn * k);
        }

        // Turns the transform to look at towards; up is ignored.
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            // axisConstraint is ignored here, while DOTween uses it to lock the rotation to one
            // axis.
            if (Vector3.Distance(towards, target.position) < 1e-5f)
            {
                return new Tweener(target, duration, k => { });
            }
            Quaternion from = target.rotation;
            Quaternion to = Quaternion.LookRotation(towards - target.position);
            return new Tweener(target, duration, k => target.rotation = k >= 1f ? to : Quaternion.Lerp(from, to, k));
        }

        private static Vector3 Mix(Vector3 from, Vector3 to, float k)
        {
            return k >= 1f ? to : Vector3.Lerp(from, to, k);
        }

        private static float ShortTurn(float from, float to)
        {
            float turn = (to - from) % 360f;
            if (turn > 180f)
            {
                turn -= 360f;
            }
            else if (turn < -180f)
            {
                turn += 360f;
            }
            return turn;
        }
    }
}
