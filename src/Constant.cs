/*
 * PlayerPrefs key names; MUSIC_STATE holds the music flag, where 1 means on.
 */
using UnityEngine;

public class Constant : MonoBehaviour {

	public const string MUSIC_STATE = "MusicState";
	public const string BEST_SCORE = "BestScore";
}
