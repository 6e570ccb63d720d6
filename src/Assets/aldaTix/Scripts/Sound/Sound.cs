/*
 * Lazily created audio singleton with eight effect sources and one looping background source, on a
 * GameObject kept across scene loads. Clips requested by Resources path are cached in a static
 * dictionary that is trimmed when it holds more than fifteen entries. Volumes come from
 * PlayerPrefs, and setup seeds those keys. Background fades are records in _list_volume that
 * Update advances every frame until they finish.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace aldaTix.Sound
{
	public class Sound : MonoBehaviour {

		private AudioSource _aSourceBGM;
		private List<AudioSource> _list_audioSource = new List<AudioSource>();

		/// <summary>
		/// Static clip cache keyed by Resources path, shared by every instance.
		/// </summary>
		private static Dictionary<string, AudioClip> _dic = new Dictionary<string, AudioClip>();

		static Sound _sound = null;
		static GameObject _go = null;
		/// <summary>
		/// At most this many effects play at once; a play call made while all of them are busy is
		/// dropped.
		/// </summary>
		private static readonly int MAX_SE = 8;
		private static readonly int MAX_CACHE = 15;

		public static string SE_VOLUME ="aldaTix_sound_se_volume";
		public static string BGM_VOLUME ="aldaTix_sound_bgm_volume";

		/// <summary>
		/// Fade records per source: [start volume, end volume, duration in seconds, elapsed
		/// seconds, 1 if the source stops when the fade ends else 0].
		/// </summary>
		private static Dictionary<AudioSource,List<float>> _list_volume = new Dictionary<AudioSource, List<float>>();

		void Awake(){
			
			for (int a = 0; a < MAX_SE; a++) {
				_list_audioSource.Add( gameObject.AddComponent<AudioSource> () );
			}
			_aSourceBGM = gameObject.AddComponent<AudioSource> ();
		}
		
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			if (_list_volume.Count == 0) {
				return;
			}
			float vol;
			// Finished entries are collected here and removed after the loop, because the
			// dictionary cannot change while it is being enumerated.
			List<AudioSource> _list_remove = new List<AudioSource>();
			foreach (KeyValuePair<AudioSource,List<float>> item in _list_volume) {
				if (item.Key != null) {
					item.Value[3]+= Time.deltaTime;
					if (item.Value [3] >= item.Value [2]) {
						vol = item.Value [1];
						_list_remove.Add (item.Key);
					} else {
						// Linear interpolation, e.g. start 0, end 0.8, duration 2, elapsed 0.5
						// gives 0.8*0.5/2 = 0.2.
						vol = (item.Value [1] - item.Value [0]) * item.Value [3] / item.Value [2] + item.Value [0];
					}
					item.Key.volume = vol;
					_list_volume [item.Key][3] = item.Value [3];
				} else {
					_list_remove.Add (item.Key);
				}

			}
			foreach (AudioSource item in _list_remove) {
				// Only fade-outs from bgmStop carry the flag, so fade-ins leave the source playing
				// at their end volume.
				if (_list_volume [item] [4] == 1f) {
					item.Stop ();
				}
				_list_volume.Remove (item);
			}

		}



		/// <summary>
		/// A missing clip logs an error and plays nothing; a newly loaded clip is cached before the
		/// cache is trimmed.
		/// </summary>
		public void play(string filePass){
			if (_dic.ContainsKey (filePass)) {
				play (_dic [filePass]);
				return;
			}
			AudioClip aClip = UnityEngine.Resources.Load<AudioClip>(filePass);
			if (aClip == null) {
				Debug.LogError ("Sound.cs No AudioClip "+filePass);
				return;
			}
			_dic.Add (filePass, aClip);
			play (aClip);
			cacheCheck ();
		}

		public void bgm(string filePass,float finVol = 1,float volTime = 0){
			if (_dic.ContainsKey (filePass)) {
				bgm (_dic [filePass],finVol,volTime);
				return;
			}
			AudioClip aClip = UnityEngine.Resources.Load<AudioClip>(filePass);
			if (aClip == null) {
				Debug.LogError ("Sound.cs No AudioClip "+filePass);
				return;
			}
			_dic.Add (filePass, aClip);
			bgm (aClip,finVol,volTime);
			cacheCheck ();
		}

		public void bgm(){
			_aSourceBGM.Play ();
		}

		public void bgm(AudioClip aClip,float finVol = 1,float VolTime = 0){
			// A call for the clip already playing is ignored unless that clip is fading out, in
			// which case it restarts.
			if (_aSourceBGM.isPlaying && _aSourceBGM.clip == aClip && !(_list_volume.ContainsKey (_aSourceBGM) && _list_volume [_aSourceBGM] [4] == 1f)) {
				return;
			}
			_aSourceBGM.loop = true;
			_aSourceBGM.clip = aClip;
			// With no fade time, any running fade is cancelled and finVol is not applied; the
			// saved volume is used as is.
			if (VolTime == 0) {
				if (_list_volume.ContainsKey (_aSourceBGM)) {
					_list_volume.Remove (_aSourceBGM);
				}
				_aSourceBGM.volume = PlayerPrefs.GetFloat(BGM_VOLUME);
			} else {
				List<float> obj = new List<float> ();
				obj.Add (0f); //start vol 0
				obj.Add (finVol*PlayerPrefs.GetFloat(BGM_VOLUME)); //end vol
				obj.Add (VolTime); //time
				obj.Add (0f); 
				obj.Add (0f); 

				_list_volume [_aSourceBGM] = obj;
				_aSourceBGM.volume = 0f;
			}

			_aSourceBGM.Play ();

		}

		/// <summary>
		/// Uses the first source that is not playing, in creation order.
		/// </summary>
		public void play(AudioClip aClip){
			foreach (AudioSource item in _list_audioSource) {
				if (item.isPlaying) {
					continue;
				}

				item.clip = aClip;
				item.Play ();
				item.volume = PlayerPrefs.GetFloat(SE_VOLUME);
				break;
			}
		}

		/// <summary>
		/// Cancels any running fade first; a nonzero VolTime fades from the saved volume (not the
		/// current one) down to 0 and then stops.
		/// </summary>
		public void bgmStop(float VolTime = 0)
		{
			if (_list_volume.ContainsKey (_aSourceBGM)) {
				_list_volume.Remove (_aSourceBGM);
			}

			if (VolTime == 0) {
				_aSourceBGM.Stop ();
			} else {
				List<float> obj = new List<float> ();
				obj.Add (PlayerPrefs.GetFloat (BGM_VOLUME)); //start vol
				obj.Add (0f); //end vol
				obj.Add (VolTime); //time
				obj.Add (0f); 
				obj.Add (1f); 
				_list_volume [_aSourceBGM] = obj;
			}
		}

		public void seStop()
		{
			foreach (AudioSource item in _list_audioSource) {
				item.Stop ();
			}
		}



		/// <summary>
		/// Reapplies the saved background volume at once, cancelling any fade.
		/// </summary>
		public void bgmVolume(){
			if (_list_volume.ContainsKey (_aSourceBGM)) {
				_list_volume.Remove (_aSourceBGM);
			}

			_aSourceBGM.volume = PlayerPrefs.GetFloat(BGM_VOLUME);
		}




		public static Sound getInstance(){
			
			if (_sound == null) {
				_go = new GameObject ("aldaTix.Sound.Sound");
				_sound = _go.AddComponent<Sound> ();

				DontDestroyOnLoad (_sound);
			}

			return _sound;
		}

		/// <summary>
		/// PlayerPrefs.GetFloat returns 0 for a missing key, so without these defaults every source
		/// would play silently.
		/// </summary>
		public static void setup(){
			if (!PlayerPrefs.HasKey (BGM_VOLUME)) {
				PlayerPrefs.SetFloat (BGM_VOLUME, 1);
			}
			if (!PlayerPrefs.HasKey (SE_VOLUME)) {
				PlayerPrefs.SetFloat (SE_VOLUME, 1);
			}
		}

		/// <summary>
		/// Removes only the first entry the enumeration yields; the break ends the loop before the
		/// modified dictionary is read again.
		/// </summary>
		private void cacheCheck(){
			if (MAX_CACHE < _dic.Count) {
				foreach (KeyValuePair<string, AudioClip> item in _dic) {
					_dic.Remove (item.Key);
					break;
				}
			}
		}
	}
}
