/*
 * Exposes the scene's shared references, here the background music sources, through a static
 * instance set in Awake.
 */
using System;
using UnityEngine;

public class SceneControl : MonoBehaviour
{
    public static SceneControl ins;

    public R r;

    private void Awake()
    {
        ins = this;
    }

    [Serializable]
    public class R
    {
        public AudioSource[] aSources_bgm;
    }
}
