/*
 * Plays scenario audio through one persistent object that holds eight SE channels, a looping BGM
 * source and a voice source, all added in Awake. getInstance creates that object lazily and keeps
 * it across scene loads. The channel list and clip cache are static. play(string) loads clips from
 * Resources and caches them by path, while play(AudioClip) routes each clip by Type and reads its
 * volume from PlayerPrefs. setup must run first, because a missing PlayerPrefs float reads as 0,
 * which would make playback silent.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace elteRo.AdvSystem {
	public class ADVSound : MonoBehaviour {

		private AudioSource _aSourceBGM;
		private AudioSource _aSourceVoice;//1

	private static readonly string ERROR = "ADVSound.cs No AudioClip ";

	private static readonly int MAX_SE = 8;
	private static readonly int MAX_CACHE = 15;

		public enum Type {
			SE=0,
			BGM,
			VOICE
		}

		public static readonly string SE_VOLUME = "elteRo_adv_sound_se_volume";
		public static readonly string BGM_VOLUME = "elteRo_adv_sound_bgm_volume";
		public static readonly string VOICE_VOLUME = "elteRo_adv_sound_voice_volume";

		private static List<AudioSource> _list_audioSource = new List<AudioSource>();//8
		private static Dictionary<string, AudioClip> _dic = new Dictionary<string, AudioClip> ();

		private static ADVSound _sound = null;
		private static GameObject _go = null;

		void Awake () {
			for (int i = 0; i < MAX_SE; i++) {
				_list_audioSource.Add (gameObject.AddComponent<AudioSource> ());
			}
			_aSourceBGM = gameObject.AddComponent<AudioSource> ();
			_aSourceVoice = gameObject.AddComponent<AudioSource> ();
		}

		void Start () {
		}

		void Update () {
		}

		/// <summary>
		/// Cache hits skip Resources.Load; misses are loaded, cached and then played.
		/// </summary>
		public void play(string filePass, Type type, int channel=0, bool isLoop=false) {
			bool isIn = _dic.ContainsKey (filePass);
			if (isIn) {
				play (_dic [filePass], type, channel, isLoop);
			}
			if (!isIn) {
				AudioClip aClip = Resources.Load<AudioClip> (filePass);
				// A missing clip is logged and not cached, so later calls try to load it again.
				if (aClip == null) {
					Debug.LogError (ERROR +  filePass);
					return;
				}
				_dic.Add (filePass, aClip);
				play (aClip, type, channel, isLoop);
			}
			// Beyond 15 entries, one entry is removed, whichever the dictionary enumerates first.
			// The loop breaks right after Remove because the removal invalidates the enumeration.
			if (MAX_CACHE < _dic.Count) {
				foreach (KeyValuePair<string, AudioClip> e in _dic) {
					_dic.Remove (e.Key);
					break;
				}
			}
		}

		private void play(AudioClip aClip, Type type, int channel, bool isLoop=false) {
			if (type == Type.BGM) {
				// The same clip already playing is left alone, so repeating a BGM line does not
				// restart it. BGM always loops, whatever isLoop says.
				if (_aSourceBGM.isPlaying && _aSourceBGM.clip == aClip) {
					return;
				}
				_aSourceBGM.loop = true;
				_aSourceBGM.clip = aClip;
				_aSourceBGM.Play ();
				_aSourceBGM.volume = PlayerPrefs.GetFloat (BGM_VOLUME);
			}
			if (type == Type.VOICE) {
				_aSourceVoice.loop = false;
				_aSourceVoice.clip = aClip;
				_aSourceVoice.Play ();
				_aSourceVoice.volume = PlayerPrefs.GetFloat (VOICE_VOLUME);
			}
			// SE channels are 1-based: channels 1 to 8 map to list indices 0 to 7, and channel 0
			// or any other value plays nothing.
			if (type == Type.SE && 1 <= channel && channel <= MAX_SE) {
				int cIndex = channel - 1;
				_list_audioSource[cIndex].loop = false;
				if (isLoop) {
					_list_audioSource[cIndex].loop = true;
				}
				_list_audioSource[cIndex].clip = aClip;
				_list_audioSource[cIndex].Play ();
				_list_audioSource[cIndex].volume = PlayerPrefs.GetFloat (SE_VOLUME);
			}
		}

		/// <summary>
		/// Restarts whatever clip was last assigned to the BGM source.
		/// </summary>
		public void bgm () {
			_aSourceBGM.Play ();
		}

		public void Stop(Type type, int channel=0) {
			if (type == Type.BGM) {
				_aSourceBGM.Stop ();
			}
			if (type == Type.VOICE) {
				_aSourceVoice.Stop ();
			}
			if (type == Type.SE && channel == 0) {
				//全部止まる
				foreach (AudioSource audio in _list_audioSource) {
					audio.Stop ();
				}
			}
			// A single 1-based channel stops; out-of-range channels are ignored.
			if (type == Type.SE && 1 <= channel && channel <= MAX_SE) {
				int cIndex = channel - 1;
				_list_audioSource [cIndex].Stop ();
			}
		}

		public void updateVolume() {
			_aSourceBGM.volume = PlayerPrefs.GetFloat (BGM_VOLUME);
			_aSourceVoice.volume = PlayerPrefs.GetFloat (VOICE_VOLUME);
			foreach (AudioSource audio in _list_audioSource) {
				audio.volume = PlayerPrefs.GetFloat (SE_VOLUME);
			}
		}

		public static ADVSound getInstance() {
			if (_sound == null) {
				_go = new GameObject ("elteRo.AdvSystem.ADVSound");
				_sound = _go.AddComponent<ADVSound> ();
				DontDestroyOnLoad (_sound);
			}
			return _sound;
		}

		/// <summary>
		/// Writes only missing keys, so volumes the user has already saved are kept.
		/// </summary>
		public static void setup() {

			if (!PlayerPrefs.HasKey (BGM_VOLUME)) {
				PlayerPrefs.SetFloat (BGM_VOLUME, 1.0f);
			}
			if (!PlayerPrefs.HasKey (SE_VOLUME)) {
				PlayerPrefs.SetFloat (SE_VOLUME, 1.0f);
			}
			if (!PlayerPrefs.HasKey (VOICE_VOLUME)) {
				PlayerPrefs.SetFloat (VOICE_VOLUME, 1.0f);
			}
		}
	}
}
