/*
 * Waits waitSecond seconds after start, then plays one clip through the shared Sound object: as
 * looping background music when isLoop is set, otherwise once on a free effect source.
 */
using UnityEngine;
using System.Collections;

namespace aldaTix.Sound
{
	public class OncePlayer : MonoBehaviour {
		[SerializeField]
		private AudioClip _audioClip; 
		[SerializeField]
		private bool isLoop;

		[SerializeField]
		private float waitSecond;


		private Sound _sound;

		void Awake () {
			_sound = Sound.getInstance ();
		}

		// Use this for initialization
		IEnumerator Start () {
			yield return new WaitForSeconds (waitSecond);
			if(!isLoop){
				_sound.play (_audioClip);
			}

			if(isLoop){
				_sound.bgm(_audioClip);
			}
		}

		// Update is called once per frame
		void Update () {
			
		}
	}
}
