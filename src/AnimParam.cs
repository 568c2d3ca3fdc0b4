/*
 * Caches the Animator hash of moveY so it is computed once.
 */
using UnityEngine;

public static class AnimParam
{
    public static readonly int moveY = Animator.StringToHash("moveY");
}
