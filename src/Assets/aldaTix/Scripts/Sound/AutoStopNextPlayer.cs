/*
 * On start, optionally stops the shared Sound object's background music and effects. After
 * waitSecond seconds it plays each clip: looping ones as background music and the others as
 * one-shot effects. Nothing plays if either array is null or the two arrays differ in length.
 */
using UnityEngine;
using System.Collections;

namespace aldaTix.Sound
{
	public class AutoStopNextPlayer : MonoBehaviour {
		[SerializeField]
		private AudioClip[] _audioClip; 
		[SerializeField]
		private bool[] _isLoop;

		[SerializeField]
		private float waitSecond;


		private Sound _sound;

		[SerializeField]
		private bool _stopBGM = true;
		[SerializeField]
		private bool _stopSE = true;

		void Awake () {
			_sound = Sound.getInstance ();
		}

		// Use this for initialization
		IEnumerator Start () {

			if (_stopBGM) {
				_sound.bgmStop ();
			}

			if (_stopSE) {
				_sound.seStop ();
			}

			if(_audioClip==null || _isLoop == null){
				yield break;
			}

			if (_audioClip.Length != _isLoop.Length) {
				yield break;
			}
			

			yield return new WaitForSeconds (waitSecond);
			// There is one background source, so each looping clip replaces the one set before it
			// in this loop.
			for (int i = 0; i < _audioClip.Length; i++) {
				if(!_isLoop[i]){
					_sound.play (_audioClip [i]);
				}
				if(_isLoop[i]){
					_sound.bgm(_audioClip [i]);
				}
			}

		}

		// Update is called once per frame
		void Update () {
			
		}
	}

}
