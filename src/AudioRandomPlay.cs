/*
 * Plays one randomly chosen clip from a_clips as a one-shot each time the object is enabled.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;
public class AudioRandomPlay : MonoBehaviour {
	AudioSource aSource;
	[SerializeField] AudioClip[] a_clips;
	int aClipsLength;
	private void Awake ()
	{
		aSource = GetComponent<AudioSource>();
		aClipsLength = a_clips.Length;
	}
	private void OnEnable ()
	{
		// Integer Random.Range excludes its upper bound, so with 4 clips the index is 0 to 3.
		aSource.PlayOneShot (a_clips [Random.Range(0, aClipsLength)]);
	}
}
