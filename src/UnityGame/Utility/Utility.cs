/*
 * CheckAnimationPlaying matches only layer 0's current state against "Base Layer." plus the name.
 * Vector3Zero returns a copy of a cached zero vector.
 */
using UnityEngine;

namespace UnityGame.Utility
{
    static public class Utility
    {
        public static bool CheckAnimationPlaying(Animator animator, string animaName)
        {
            return animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer." + animaName);
        }

        public static Vector3 Vector3Zero()
        {
            return m_Vector3Zero;
        }

        private static Vector3 m_Vector3Zero = Vector3.zero;
    }
}
