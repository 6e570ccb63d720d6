/*
 * When update() is called, optionally stops the shared background music and effects. After
 * waitSecond seconds it plays each clip, looping ones as background music and the others as
 * effects, and then raises the configured event. If the clip arrays are null or differ in length,
 * the event fires at once and nothing plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using aldaTix.i;
using UnityEngine.Events;

namespace aldaTix.Sound
{

	public class StopPlayer : MonoBehaviour,IUpdate {
		[SerializeField]
		private UnityEvent _event = null;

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

		void Awake ()
		{
			_sound = Sound.getInstance ();
		}

		void Start ()
		{
		}

		void Update ()
		{
		}

		public void update ()
		{
			if (_stopBGM) {
				_sound.bgmStop ();
			}

			if (_stopSE) {
				_sound.seStop ();
			}

			if (_audioClip == null || _isLoop == null) {
				_event.Invoke ();
				return;
			}

			if (_audioClip.Length != _isLoop.Length) {
				_event.Invoke ();
				return;
			}

			// The coroutine runs on this component, so it halts if this GameObject is deactivated
			// before the wait ends, and the event is then never raised.
			StartCoroutine (sound ());
		}

		private IEnumerator sound ()
		{

			yield return new WaitForSeconds (waitSecond);
			for (int i = 0; i < _audioClip.Length; i++) {
				if (!_isLoop [i]) {
					_sound.play (_audioClip [i]);
				}
				if (_isLoop [i]) {
					_sound.bgm (_audioClip [i]);
				}
			}

			_event.Invoke ();
		}
	}
}
