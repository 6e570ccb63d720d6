/*
 * Drives the settings screen. Start loads the volumes from PlayerPrefs and the flags from the
 * BetweenScenes dictionary into sliders and toggles. Volume, language and orientation changes are
 * applied live as the controls move. OnClick_save writes every control back. OnClick_close
 * restores the volumes captured at Start and turns the screen back if orientation changed. Either
 * exit then destroys _go_deleteTarget when no canvas is assigned, or changes scene otherwise.
 * _start_sound_cancel stays true while Start sets the initial toggle states, so those changes
 * trigger no side effects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Zalletix.Data;

namespace Zalletix.Setting
{
    public class Setting : MonoBehaviour {

	    #region インスペクター

	    [SerializeField]
	    private Canvas _canvas = null;
	    [SerializeField]
	    private elteRo.Scene.MChangeScene _mChangeScene = null;
        [SerializeField]
        private GameObject _go_deleteTarget = null;
        [SerializeField]
        private Slider _slider_bgm = null;
	    [SerializeField]
	    private Slider _slider_se = null;
	    [SerializeField]
	    private Text _text_bgm = null;
	    [SerializeField]
	    private Text _text_se = null;
	    [SerializeField]
	    private Toggle _toggle_deckON = null;
	    [SerializeField]
	    private Toggle _toggle_effectON = null;
	    [SerializeField]
	    private Toggle _toggle_subTitleON = null;
	    [SerializeField]
		private Toggle _toggle_LandscapeON = null;
	    [SerializeField]
        private Toggle _toggle_deckOFF = null;
        [SerializeField]
	    private Toggle _toggle_effectOFF = null;
	    [SerializeField]
	    private Toggle _toggle_subTitleOFF = null;
	    [SerializeField]
	    private Toggle _toggle_voiceJP = null;
	    [SerializeField]
	    private Toggle _toggle_voiceEN = null;
	    [SerializeField]
	    private Toggle _toggle_voiceOFF = null;
	    [SerializeField]
	    private Toggle _toggle_LandscapeOFF = null;
	    [SerializeField]
	    private Toggle _toggle_languageJP = null;
	    [SerializeField]
	    private Toggle _toggle_languageEN = null;
		[SerializeField]
		private Toggle _toggle_languageKR = null;
		[SerializeField]
		private Toggle _toggle_languageCN = null;

		[SerializeField]
		private Image _image_toggleLabel = null;

		[SerializeField]
		private Image _image_toggleLabel_voiceOFF = null;

		#endregion

        private bool _canUpdate;
	    /// <summary>
	    /// _bgm and _se keep the volumes read at Start, so OnClick_close can undo slider moves that
	    /// were never saved.
	    /// </summary>
	    private float _bgm;
	    private float _se;
	
	    private aldaTix.Sound.Sound _sound;

	    /// <summary>
	    /// True only during Start, so OnClick_toggle ignores the isOn changes made by setFlag and
	    /// its siblings: no sound, language switch or rotation happens then.
	    /// </summary>
	    private bool _start_sound_cancel;
        [SerializeField]
	    private ChangeLanguage changelanguage;

	    /// <summary>
	    /// Saved orientation read at Start, 1 for landscape and 0 for portrait; OnClick_close
	    /// compares it with the landscape toggle.
	    /// </summary>
	    private long _display_direction;
	    /// <summary>
	    /// True while changeLandscapeAuto waits its frame; changeLandscape returns at once while it
	    /// is set.
	    /// </summary>
	    private bool _nowDirection;

        [SerializeField]
		private ScrollRect _scrollRect = null;
		[SerializeField]
		private Image _image_up = null;
		[SerializeField]
		private Image _image_down = null;
	
	    void Awake (){
            _sound = aldaTix.Sound.Sound.getInstance ();
	    }
        // Use this for initialization
	    void Start () {
		    _start_sound_cancel = true;
		    // GetFloat returns 0 when the key has never been written, so a first visit starts both
		    // sliders at zero.
		    _slider_bgm.value = PlayerPrefs.GetFloat(aldaTix.Sound.Sound.BGM_VOLUME);
		    _slider_se.value = PlayerPrefs.GetFloat(aldaTix.Sound.Sound.SE_VOLUME);

		    _bgm = _slider_bgm.value;
		    _se = _slider_se.value;

            // Shown as a truncated percentage, e.g. 0.756 becomes 75.
            _text_bgm.text = ((int)(_bgm * 100)).ToString();
		    _text_se.text = ((int)(_se * 100)).ToString();

		    Dictionary<string,object> saveData = BetweenScenes.getDic();
		    // Each saved flag turns on the ON toggle for 1 and the OFF toggle for 0; any other
		    // value leaves both toggles as the scene set them.
		    setFlag(_toggle_deckON, _toggle_deckOFF, (long)saveData[BetweenScenes.DECK_COUNT]);
		    setFlag(_toggle_effectON, _toggle_effectOFF, (long)saveData[BetweenScenes.EFFECT_DRAW]);
		    setFlag(_toggle_subTitleON, _toggle_subTitleOFF, (long)saveData[BetweenScenes.SUB_TITLE]);
		    setFlag(_toggle_LandscapeON, _toggle_LandscapeOFF, (long)saveData[BetweenScenes.DISPLAY_DIRECTION]);
		    setFlagLanguage((long)saveData[BetweenScenes.LANGUAGE]);
		    setFlagVoice((long)saveData[BetweenScenes.VOICE]);
		    _display_direction = (long)saveData [BetweenScenes.DISPLAY_DIRECTION];
            
            // Voice toggles start interactable with the voice label shown, whatever voice value
            // was loaded.
            setLabelTextVoice (true);

		    _start_sound_cancel = false;
	    }

        void Update() {
            SetScrollArrow();
        }

        /// <summary>
        /// verticalNormalizedPosition runs from 0 at the bottom to 1 at the top. Below 0.1 only the
        /// up arrow is visible, above 0.9 only the down arrow, and in between both are, by
        /// switching alpha between 1 and 0.
        /// </summary>
        private void SetScrollArrow() {
            if (_scrollRect.verticalNormalizedPosition < 0.1f) {
                _image_up.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                _image_down.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

            } else if (_scrollRect.verticalNormalizedPosition > 0.9f) {
                _image_up.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                _image_down.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            } else {
                _image_up.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                _image_down.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        /// <summary>
        /// The new BGM volume is stored before bgmVolume is called, so music changes while the
        /// slider moves; the label shows the truncated percentage.
        /// </summary>
        public void OnValueChanged_bgm() {
            PlayerPrefs.SetFloat(aldaTix.Sound.Sound.BGM_VOLUME,_slider_bgm.value);
			_sound.bgmVolume();
            int bgm = (int)(_slider_bgm.value * 100);			
		    _text_bgm.text = bgm.ToString();
	    }
	    /// <summary>
	    /// SE volume is only stored and shown here; no sound call follows.
	    /// </summary>
	    public void OnValueChanged_se(){
		    PlayerPrefs.SetFloat(aldaTix.Sound.Sound.SE_VOLUME,_slider_se.value);
		    int se = (int)(_slider_se.value * 100);
		    _text_se.text = se.ToString();
	    }
	
	    /// <summary>
	    /// Discards unsaved edits: both volumes return to their Start values and no toggle state is
	    /// written to BetweenScenes.
	    /// </summary>
	    public void OnClick_close(){
		    _sound.play ("SE/ng");
		    PlayerPrefs.SetFloat(aldaTix.Sound.Sound.BGM_VOLUME,_bgm);
		    PlayerPrefs.SetFloat(aldaTix.Sound.Sound.SE_VOLUME,_se);
            
            // Reverts a live rotation, e.g. saved 0 with the landscape toggle now on gives 0 != 1,
            // so changeLandscape(0) restores portrait.
            if(_display_direction != (_toggle_LandscapeON.isOn ? (long)1 : (long)0)){
			    changeLandscape((int)_display_direction);
		    }

			_sound.bgmVolume();
            // With no canvas assigned only _go_deleteTarget is destroyed; with one, leaving goes
            // through _mChangeScene.
            if (_canvas == null) {
                Destroy(_go_deleteTarget);
            }
            if (_canvas != null) {
                _mChangeScene.OnClick();
            }
	    }
	
	    public void OnClick_save(){
		    _sound.play ("SE/ok");
            Dictionary<string,object> saveData = BetweenScenes.getDic();
		    // On/off flags are written as 1 or 0.
		    saveData[BetweenScenes.DECK_COUNT] = (_toggle_deckON.isOn ? 1 : 0);
		    saveData[BetweenScenes.EFFECT_DRAW] = (_toggle_effectON.isOn ? 1 : 0);
		    saveData[BetweenScenes.SUB_TITLE] = (_toggle_subTitleON.isOn ? 1 : 0);
		    saveData[BetweenScenes.DISPLAY_DIRECTION] = (_toggle_LandscapeON.isOn ? 1 : 0);
		    // Language and voice are written only when one of their toggles is on; if none is, the
		    // old value stays.
		    if(_toggle_languageEN.isOn){
			    saveData[BetweenScenes.LANGUAGE] = LanguageType.EN;
		    }else if(_toggle_languageJP.isOn){
			    saveData[BetweenScenes.LANGUAGE] = LanguageType.JP;
            }else if(_toggle_languageKR.isOn){
				saveData[BetweenScenes.LANGUAGE] = LanguageType.KR;
			}else if(_toggle_languageCN.isOn){
				saveData[BetweenScenes.LANGUAGE] = LanguageType.CN;
			}
		    // Voice codes match setFlagVoice: 1 for JP, 2 for EN, 0 for off.
		    if(_toggle_voiceJP.isOn){
			    saveData[BetweenScenes.VOICE] = (long)1;
		    }else if(_toggle_voiceEN.isOn){
			    saveData[BetweenScenes.VOICE] = (long)2;
		    }else if(_toggle_voiceOFF.isOn){
			    saveData[BetweenScenes.VOICE] = (long)0;
		    }
            
            PlayerPrefs.SetFloat(aldaTix.Sound.Sound.BGM_VOLUME,_slider_bgm.value);
		    PlayerPrefs.SetFloat(aldaTix.Sound.Sound.SE_VOLUME,_slider_se.value);
		    // The whole edited dictionary goes back through setDic in one call, after every field
		    // is set.
		    BetweenScenes.setDic(saveData);
			_sound.bgmVolume();
			if(_canvas == null){
                Destroy(_go_deleteTarget);
            }
            if (_canvas != null) {
                _mChangeScene.OnClick();
            }
	    }

	    /// <summary>
	    /// toggle1 is the ON toggle and toggle2 the OFF one; only a value of exactly 1 or 0 changes
	    /// either.
	    /// </summary>
	    private void setFlag(Toggle toggle1,Toggle toggle2, long temp){
		    if(temp == 1){
			    toggle1.isOn = true;
		    }
		    if(temp == 0){
			    toggle2.isOn = true;
		    }
	    }

	    private void setFlagLanguage(long l_language){
		    if(l_language == LanguageType.EN){
			    _toggle_languageEN.isOn = true;
		    }
		    if(l_language == LanguageType.JP){
			    _toggle_languageJP.isOn = true;
			}
		    if(l_language == LanguageType.KR){
				_toggle_languageKR.isOn = true;
			}
		    if(l_language == LanguageType.CN){
				_toggle_languageCN.isOn = true;
		    }
	    }

	    private void setFlagVoice(long l_voice){
		    if(l_voice == 1){
			    _toggle_voiceJP.isOn = true;
		    }
		    if(l_voice == 2){
			    _toggle_voiceEN.isOn = true;
		    }
		    if(l_voice == 0){
			    _toggle_voiceOFF.isOn = true;
		    }
	    }

	    /// <summary>
	    /// true makes the JP and EN voice toggles clickable and shows _image_toggleLabel; false
	    /// disables them and shows the voice-off label instead.
	    /// </summary>
	    private void setLabelTextVoice(bool _bIsVoiceON){
		    if (_bIsVoiceON) {
			    _toggle_voiceJP.interactable = true;
			    _toggle_voiceEN.interactable = true;

			    _image_toggleLabel.gameObject.SetActive (true);
			    _image_toggleLabel_voiceOFF.gameObject.SetActive (false);
		    } else {
			    _toggle_voiceJP.interactable = false;
			    _toggle_voiceEN.interactable = false;

			    _image_toggleLabel.gameObject.SetActive (false);
			    _image_toggleLabel_voiceOFF.gameObject.SetActive (true);
			}
	    }

	    /// <summary>
	    /// Shared callback for the toggles, which pass themselves in. It acts only when a toggle
	    /// switches on, so switch-off events do nothing. Toggles are told apart by GameObject name,
	    /// so renaming one in the scene stops its branch from running.
	    /// </summary>
	    public void OnClick_toggle(Toggle _click){
		    if (!_start_sound_cancel && _click.isOn) {
			    if (_click.gameObject.name == "Toggle_LanguageEn" || _click.gameObject.name == "Toggle_LanguageJp" || _click.gameObject.name == "Toggle_LanguageKr" || _click.gameObject.name == "Toggle_LanguageCn") {
				    long lg = -1;
				    if(_click.gameObject.name == "Toggle_LanguageEn"){
					    lg = LanguageType.EN;
                    }else if(_click.gameObject.name == "Toggle_LanguageJp"){
					    lg = LanguageType.JP;
				    }else if(_click.gameObject.name == "Toggle_LanguageKr"){
						lg = LanguageType.KR;
					}else if(_click.gameObject.name == "Toggle_LanguageCn"){
						lg = LanguageType.CN;
						}
				    // The language is applied at once through ChangeLanguage, but it is stored
				    // only by OnClick_save.
				    changelanguage.changeLanguage(lg);
			    } else if (_click.gameObject.name == "Toggle_ONLandscape" || _click.gameObject.name == "Toggle_OFFLandscape") {
				    int lg = _click.gameObject.name == "Toggle_ONLandscape" ? 1 : 0;
				    changeLandscape(lg);
			    }
			    // Switching on Toggle_ONEffect also enables the voice toggles and label.
			    if (_click.gameObject.name == "Toggle_ONEffect") {
				    setLabelTextVoice (true);
				}
                // The confirm sound plays for every switch-on after Start, whichever toggle it
                // was.
                _sound.play("SE/ok");
            }
	    }

	    /// <summary>
	    /// 1 locks autorotation to the two landscape sides and any other value locks it to the two
	    /// portrait ones. The orientation is forced first, then released to AutoRotation by the
	    /// coroutine.
	    /// </summary>
	    private void changeLandscape(int set){
		    if(_nowDirection)return;
		    if(set == 1){
                Screen.orientation = ScreenOrientation.LandscapeLeft;
			    Screen.autorotateToLandscapeLeft = true;
			    Screen.autorotateToLandscapeRight = true;
			    Screen.autorotateToPortrait = false;
			    Screen.autorotateToPortraitUpsideDown = false;
			    StartCoroutine(changeLandscapeAuto());
            }else{
                Screen.orientation = ScreenOrientation.Portrait;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;
			    StartCoroutine(changeLandscapeAuto());
            }
	    }

	    /// <summary>
	    /// Waits one frame after the forced orientation before allowing AutoRotation within the
	    /// permitted sides; _nowDirection blocks new calls until then.
	    /// </summary>
	    private IEnumerator changeLandscapeAuto(){
		    _nowDirection = true;
		    yield return null;
            Screen.orientation = ScreenOrientation.AutoRotation;
		    _nowDirection = false;
	    }
    }
}
