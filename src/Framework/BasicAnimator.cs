/*
 * Swaps the controller on an Animator assigned in the inspector and plays its states by name.
 */
using UnityEngine;

// Plays states of a RuntimeAnimatorController on its Animator.
public class BasicAnimator : MonoBehaviour
{
    [SerializeField]
    protected Animator vAnimator = null;

    //-------------------------------------------------------------------
    public void onLoadAnimator(RuntimeAnimatorController _controller)
    {
        vAnimator.runtimeAnimatorController = _controller;
    }

    //-------------------------------------------------------------------
    public void onPlay(string _state)
    {
        // A null or empty state name is ignored, so callers can pass an optional state.
        if (string.IsNullOrEmpty(_state) == false)
        {
            vAnimator.Play(_state);
        }
    }
}
