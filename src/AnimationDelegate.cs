using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Passes an animation's end event on to listeners set in code. Sits on the Animator's object, and
/// the animation's last frame fires OnAnimationEnd.
/// </summary>
public class AnimationDelegate : MonoBehaviour
{
    public UnityEvent _eventOnAnimaitonEnd = new UnityEvent();

    /// <summary>
    /// Called by the animation event at the end of the clip.
    /// </summary>
    public void OnAnimationEnd()
    {
        _eventOnAnimaitonEnd.Invoke();
    }
}
