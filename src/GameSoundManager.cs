/*
 * Singleton holding shell sound clips, returning a random one using the count cached in Awake.
 */
using UnityEngine;

public class GameSoundManager : MonoBehaviour {
	public static GameSoundManager ins;
	public AudioClip[] aClips_shell;
	int aClip_chellCnt;
	// Use this for initialization
	void Awake () {
		ins = this;
		aClip_chellCnt = aClips_shell.Length;
	}
	public AudioClip GetRandomAClip_shell ()
	{
		return aClips_shell [Random.Range(0, aClip_chellCnt)];
	}
}
