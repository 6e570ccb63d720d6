/*
 * Runs the game scene. Start resolves the mode (a resumed save can override the selected mode),
 * adjusts the daily game count, and picks the background and BGM. It builds the mode's IChecker,
 * registers callbacks with Controller and resets it, then triggers the first hand update.
 * startAnime, registered as Controller.funcUpdateHandCard, records the sheep on the field as
 * unlocked and launches the hand coroutine. The coroutine checks for game end, advances the turn
 * when the deck and hand are both empty, draws cards into the hand, saves resume data, and can
 * start the tutorial navigation. The static fields _goNavigation, _navigationCount and _goLongTap
 * are shared with other classes, which check them to block input during navigation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using Zalletix.Data;

using Shephy;		// ゲームロジック
using GameMode = Shephy.Std.GameMode;	// ゲームロジック

namespace Zalletix.Game {
	public class GameController : MonoBehaviour {
		[SerializeField] private GameObject _go_dialogGameOver;
		[SerializeField] private GameObject _go_handCard;
		[SerializeField] private GameObject _go_fieldSheep;	// とったぞマジック

		[SerializeField] private Text _text_turn;	// 現在のターンを表示させるオブジェクト
		[SerializeField] private Text _text_turnLabel;

		[SerializeField] private float _clearWait = 3f;	// ゲームクリア時の余韻時間
		
		private bool _bEnemySheepAnimation = true;
		
		[SerializeField] private elteRo.Scene.MChangeScene _mChangeScene;

		// 取り除かれたデッキを重ねる
		[SerializeField] private CrumbleDeck _crumbleDeck;
		
		// 手札一覧のスクロールビュー
		[SerializeField] private HandCardScrollView _handCardScrollView;
		
		// 手札のアニメーション
		[SerializeField] private HandCardAnime _handCardAnime;
		
		// 引いた・捨てたアニメーション
		[SerializeField] private DrawManager _drawManager;
		
		// 終了
		[SerializeField] private DialogResult _dialogResult;
		
		// タップ禁止中表示
		[SerializeField] private Image _image_noTap;
		
		// チュートリアルナビ画像
		[SerializeField] private GameObject _prefabNavigation;

		// キャンバス
		[SerializeField] private Canvas _canvas;
		// かみ
		[SerializeField] private GameObject _go_paper;
		
		// 背景スワップ
		[SerializeField] private GameObject _back_challenge_image;

        // 背景スワップ
        [SerializeField] private GameObject _back_postloves_image;
		
		// 手札カード選択中
		[SerializeField] private GameObject _card_select_on;

		// 長押し
		[SerializeField] private GameObject _long_Tap;

		/// <summary>
		/// Non-null while a tutorial navigation object exists; FieldInfo.OnClick refuses clicks
		/// when it is set. Being static, it is shared by every instance and is not reset by Start.
		/// </summary>
		public static GameObject _goNavigation = null;
		private IChecker _iChecker;
		
		private GameMode _gameMode;

		/// <summary>
		/// Zero means no navigation step is active. FieldCardController and GameMenu ignore input
		/// while it is non-zero. This class sets it to 1 when navigation starts and re-shows the
		/// navigation object at specific counts.
		/// </summary>
		public static int _navigationCount;
		private bool _navigationShown;	// ナビゲーションはゲームの始めに一度だけ
		private aldaTix.Sound.Sound _sound;

		private bool _effectoff;
		
		public static GameObject _goLongTap;
		
		// Use this for initialization
		void Start ()
		{
			Resources.UnloadUnusedAssets();
			
			_image_noTap.gameObject.SetActive(false);
			
			_text_turn.gameObject.SetActive(true);
			_dialogResult.gameObject.SetActive(false);
			
			_handCardScrollView.gameObject.SetActive(false);
			_go_handCard.SetActive(true);
			
			_sound = aldaTix.Sound.Sound.getInstance();
			
			Dictionary<string, object> dic_betweenScenes = BetweenScenes.getDic();
			_gameMode = (GameMode)(int)(long)dic_betweenScenes[BetweenScenes.GAME_MODE];
			// An EFFECT_DRAW value of 0 turns effects off, which later makes the hand coroutine
			// skip draw animations.
			_effectoff = (((long)dic_betweenScenes[BetweenScenes.EFFECT_DRAW] == 0)?true:false);
			
			// Becomes true when an interrupted game is resumed from BreakData.
			bool ck = false;
			Dictionary<string, object> dic_break = BreakData.getDic();
			Dictionary<string, object> dic_save = SaveData.getDic();
			// The resume check and the daily count only run when the FIRST_PLAY_GAME bit is set in
			// FIRST_PLAY. Tutorial mode always discards any saved game.
			if(((int)(long)dic_save[SaveData.FIRST_PLAY] & SaveData.FIRST_PLAY_GAME) != 0){
				ck = (((long)dic_break[BreakData.IS_SAVE] == (long)1)?true:false);
				if((int)(long)dic_betweenScenes[BetweenScenes.GAME_MODE] == (int)GameMode.TUTORIAL){
					dic_break[BreakData.IS_SAVE] = (long)0;
					BreakData.setDic(dic_break);
					ck = false;
				}else{
					if(ck) {
						_gameMode = (GameMode)(int)(long)dic_break[BreakData.GAME_MODE];
						// The resumed mode is written back into BetweenScenes so later readers of
						// GAME_MODE see it rather than the mode that was selected.
						dic_betweenScenes[BetweenScenes.GAME_MODE] = (long)(int)_gameMode;
						BetweenScenes.setDic(dic_betweenScenes);
					}
					else {
						dic_save = SaveData.getDic();
						Dictionary<string, object> dic_payment = PaymentData.getDic();
						// For non-paying players, a new (not resumed) game uses up one daily game,
						// and the count never goes below 0.
						if((long)dic_payment[PaymentData.IS_PAY] != 1){
							if((long)dic_save[SaveData.ONEDAY_GAME_COUNT] > 0) {
								dic_save[SaveData.ONEDAY_GAME_COUNT] = (long)dic_save[SaveData.ONEDAY_GAME_COUNT] - 1;
								SaveData.setDic(dic_save);
							}
						}
					}
				}
			}

			// モードに応じて背景とBGMを切り替える
			if (_gameMode == GameMode.CHALLENGE) {
				_back_challenge_image.SetActive (true);
				_sound.bgm("BGM/2_game2", 1.0f, 1.0f);
			}else if(_gameMode == GameMode.PRACTICE1 || _gameMode == GameMode.PRACTICE2) {
				_sound.bgm("BGM/2_game", 1.0f, 1.0f);
			}else if(_gameMode == GameMode.TUTORIAL) {
				_sound.bgm("BGM/2_game", 1.0f, 1.0f);
			}else if(_gameMode != GameMode.BASIC) {
                _back_postloves_image.SetActive(true);
                _sound.bgm("BGM/2_game3", 1.0f, 1.0f);
			}else{
				_sound.bgm("BGM/2_game", 1.0f, 1.0f);
			}
			
			// Must come before the Controller hooks, because funcReset is taken from this checker.
			_iChecker = getIChecker(_gameMode);
			
			Controller.funcReset = _iChecker.reset;
			Controller.funcUpdateHandCard = startAnime;
			Controller.reset();
			
			// Resume data is loaded only after Controller.reset() has run, and the enemy sheep are
			// then redrawn from it.
			if(ck){
				BreakData.loadBreakData();
				
				_crumbleDeck.firstDrawEnemySheep();
			}
			
			if(!ck){
				// Only a new game records its start time; a resumed game keeps its earlier value.
				dic_betweenScenes[BetweenScenes.GAME_START_TIME] = DateTime.Now.Ticks;
			}
			
			// The card-use count is tracked only in BASIC, practice and tutorial modes, while the
			// dead-sheep count is tracked in all modes. Both are restored from BreakData when
			// resuming and start at 0 otherwise.
			if((int)_gameMode == (int)GameMode.BASIC || _gameMode == GameMode.PRACTICE1 || _gameMode == GameMode.PRACTICE2 || _gameMode == GameMode.TUTORIAL){
				dic_betweenScenes[BetweenScenes.GAME_CARD_USE_COUNT] = ck ? dic_break[BreakData.GAME_CARD_USE_COUNT] : (long)0;
			}
			dic_betweenScenes[BetweenScenes.GAME_DEAD_SHEEP_COUNT] = ck ? dic_break[BreakData.GAME_DEAD_SHEEP_COUNT] : (long)0;
			BetweenScenes.setDic(dic_betweenScenes);
			
			_crumbleDeck.resetSetting();
			
			if(_gameMode == GameMode.UNDERSTANDING){
				_card_select_on.transform.FindChild("Image").gameObject.SetActive(false);
				_card_select_on.transform.FindChild("Image_realization").gameObject.SetActive(true);
				
				_drawManager.resetCard();
				_drawManager.resetCard2();
				_crumbleDeck.drawSheepMountain();
			}
			
			Controller.updateHandCard();

			// Turn is zero-based and is shown plus one, from 99 upward as "∞". For example, Turn
			// 98 shows "99" and Turn 99 shows "∞".
			if(Controller.Turn >= 99){
                _text_turn.text = "∞";
            }else{
                _text_turn.text = "" + (Controller.Turn + 1);
            }

            if (_gameMode == GameMode.PRACTICE1) {
				_crumbleDeck.ShowSheepMountain(5);
			}

		}

        /// <summary>
        /// Forwards the field-drag state to HandCardChecker every frame, so hand cards refuse
        /// touches while a field card is pressed.
        /// </summary>
        void Update() {
            if (_go_fieldSheep != null && _go_handCard != null)
            {
                // フィールドカードをタッチ中
                if (_go_fieldSheep.GetComponent<FieldCardDrugChecker>().IsFieldCardDrug())
                {
                    // 手札カードのタッチを拒否する
                    _go_handCard.GetComponent<HandCardChecker>().SetFieldCardDrug(true);
                }
                else
                {
                    // 手札カードのタッチを許可する
                    _go_handCard.GetComponent<HandCardChecker>().SetFieldCardDrug(false);
                }
            }
        }

		// ゲーム終了時
		private bool isGameEnd(){
			bool ck = false;
			// Game over and clear are checked independently. Game over shows the result at once,
			// while clear shows it after waitGameClear's delay. Either one clears IS_SAVE so the
			// finished game is not offered for resume.
			if(_iChecker.isGameOver()){
				ck = true;
				_sound.play("SE/gameover");
				
				_dialogResult.transform.SetAsLastSibling();
				_dialogResult.setContent(true, null);
				_dialogResult.gameObject.SetActive(true);
			}
			if(_iChecker.isGameClear()){
				ck = true;
				_sound.play("SE/clear");
				
				StartCoroutine(waitGameClear());
			}
			if(ck){
				Dictionary<string, object> dic_save = BreakData.getDic();
				dic_save[BreakData.IS_SAVE] = (long)0;
				BreakData.setDic(dic_save);
			}
			return ck;
		}
		
		/// <summary>
		/// Blocks taps for _clearWait seconds (scaled time, because WaitForSeconds is used), then
		/// shows the clear result. The paper object is passed to the result and moved above it.
		/// </summary>
		private IEnumerator waitGameClear(){
			// 余韻の時間タップ禁止、紙を手前に表示
			GameObject go = Instantiate(_go_paper);
			go.transform.SetParent(_canvas.transform, false);
			_image_noTap.gameObject.SetActive(true);
			yield return new WaitForSeconds(_clearWait);
			_image_noTap.gameObject.SetActive(false);
			_dialogResult.transform.SetAsLastSibling();
			_dialogResult.setContent(false, go);
			_dialogResult.gameObject.SetActive(true);
			go.transform.SetAsLastSibling();
		}

		void startAnime(){
			List<CardSheep> list = Shephy.ManagerField.getCopyFieldCard();
			Dictionary<string, object> dic_save = SaveData.getDic();
			string key1;
			string key2;
			
			// Unlocks each field sheep's design in SaveData under SHEEP_CARD_LOCK plus the group
			// number, "_", and the zero-based design. For example, group 2 with designNo 3 gives
			// the suffix "2_2".
			foreach(CardSheep cs in list){
				key1 = ((int)cs.group).ToString();
				key2 = (cs.designNo - 1).ToString();
				dic_save[SaveData.SHEEP_CARD_LOCK + key1 + "_" + key2] = (long)1;
			}
			SaveData.setDic(dic_save);
			
			resetCard(true);
			
			StartCoroutine(startHandCardAnime());
			
			if(_goNavigation != null){
				if(_navigationCount == 12){
					_goNavigation.transform.SetAsLastSibling();
					_goNavigation.SetActive(true);
				}
			}
		}
		
		// 手札のアニメ
		private IEnumerator startHandCardAnime(){
			// ゲーム終了判定
			if(isGameEnd()){
				resetCard(((_gameMode == GameMode.UNDERSTANDING)?true:false));
				yield break;
			}
			
			// 山札と手札が無くなったらターンを進める
			if(ManagerDeck.getCopyDeckCard().Count <= 0 && ManagerHandCard.getCopyHandCard().Count == 0){
				if(_gameMode == GameMode.UNDERSTANDING){
					_drawManager.resetCard2();
				}
				
				Controller.Turn++;

				// 現在のターンを表示させる。
				if(Controller.Turn >= 99){
					// ターンが99以上なら∞と表記する。
                    _text_turn.text = "∞";
                }else{
                    _text_turn.text = "" + (Controller.Turn + 1);
                }
				
				// 敵のシープをめくる
				_sound.play("SE/enemy_sheep");
				// The coroutine waits for the enemy-sheep reveal to finish before trash is moved
				// back into the deck.
				yield return _crumbleDeck.drawEnemySheep();
				
				// 必要ならTrashをデッキに移す。
				ManagerDeck.TrashToDeck();
			}
			
			// ゲーム終了判定
			if(isGameEnd()){
				resetCard(((_gameMode == GameMode.UNDERSTANDING)?true:false));
				yield break;
			}

			// 演出スキップ
			if(_effectoff && _gameMode != GameMode.UNDERSTANDING){
				CancelHandCardAnime();
			}

			_image_noTap.gameObject.SetActive(true);

			// 山札から手札へカードをめくる
			CardEvent ce = null;
			bool fg = false;
			// Draws the top deck card until setHandCard returns false. A card leaves the deck only
			// after the hand has accepted it, and each card's animation is awaited before the next
			// draw.
			do{
				ce = ManagerDeck.getDeckCard(0);
				fg = ManagerHandCard.setHandCard(ce);
				if(fg){
					ManagerDeck.RemoveDeckCard(ce);
					yield return _handCardAnime.startAnime(ce);
				}
			}while(fg);

			_image_noTap.gameObject.SetActive(false);

			// 強制的にアニメスキップ
			_handCardAnime.AnimeCancel(false);
			
			if(_gameMode == GameMode.UNDERSTANDING){
				_drawManager.resetCard2();
			}

			// 矢印
			_card_select_on.SetActive(true);

			// Tutorial games are never saved for resume, which matches Start clearing IS_SAVE in
			// that mode.
			if(_gameMode != GameMode.TUTORIAL){
				BreakData.saveBreakData();
			}
			
			if(_goNavigation != null){
				if(_navigationCount == 4 || _navigationCount == 6 || _navigationCount == 8 || _navigationCount == 10){
					_goNavigation.transform.SetAsLastSibling();
					_goNavigation.SetActive(true);
				}
			}
			
			// チュートリアルを出すかの判定
			Dictionary<string, object> dic_save = SaveData.getDic();
			bool bIsTutorial = false;
			Dictionary<string, object> dic_betweenScenes = BetweenScenes.getDic();

			// Navigation is created at most once per controller, only when no step is active, and
			// only when the FIRST_PLAY_GAME bit is clear or the mode is TUTORIAL. Raising the
			// counter to 1 then blocks field drags and the menu buttons.
			if(_navigationCount == 0 && !_navigationShown){
				if(((int)(long)dic_save[SaveData.FIRST_PLAY] & SaveData.FIRST_PLAY_GAME) == 0){
					bIsTutorial = true;
				}else if((int)(long)dic_betweenScenes[BetweenScenes.GAME_MODE] == (int)GameMode.TUTORIAL){
					bIsTutorial = true;
				}
			}
			
			// チュートリアルならナビゲーションを表示する
			if(bIsTutorial){
				_goNavigation = Instantiate(_prefabNavigation, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				_goNavigation.transform.SetParent(_canvas.transform, false);
				_goNavigation.transform.SetAsLastSibling();

				_goLongTap = _long_Tap;
				_navigationShown = true;

				_navigationCount++;
			}
		}
		
		private void resetCard(bool ck){
			if(ck){
				_drawManager.resetCard();
				_crumbleDeck.drawSheepMountain();
			}
		}
		
		/// <summary>
		/// The hand limit is reset first so that only UNDERSTANDING turns limitBreak on, and that
		/// mode also swaps the hand row for the scroll view. An unlisted mode returns null.
		/// </summary>
		private IChecker getIChecker(GameMode mode){
			ManagerHandCard.limitBreak(false);
			switch(mode){
			case GameMode.BASIC: 
			case GameMode.TUTORIAL: 
				return new CheckBasic();
			case GameMode.CHALLENGE:
				return new CheckChallenge();
			case GameMode.DARK_AGES:
				return new CheckDarkAges();
			case GameMode.HELL:
				Dictionary<string, object> dic = BetweenScenes.getDic();
				string strtype = (string)dic[BetweenScenes.SELECT_EVENT_CARD];
				// HELL reads its event cards from an underscore-separated string of integers; for
				// example "3_7" gives two event types with the values 3 and 7.
				string[] array = strtype.Split('_');
				List<CardEvent.Type> list_event = new List<CardEvent.Type>();
				foreach(string s in array) {
					int i = int.Parse(s);
					list_event.Add((CardEvent.Type)i);
				}
				return new CheckHell(list_event);
			case GameMode.TORIAGE:
				return new CheckTriage();
			case GameMode.THE_ONE:
				return new CheckTheOne();
			case GameMode.UNDERSTANDING: 
				_handCardScrollView.gameObject.SetActive(true);
				_go_handCard.SetActive(false);
				
				ManagerHandCard.limitBreak(true);
				
				return new CheckUnderstanding();
			case GameMode.SACRIFICE: 
				return new CheckSacrifice();
			case GameMode.RAINBOW:
				return new CheckRainbow();
			case GameMode.PRACTICE1:
				return new CheckPractice1();
			case GameMode.PRACTICE2:
				return new CheckPractice2();
			default :
				return null;
			}
		}
		
		/// <summary>
		/// Cancels with true, while the hand coroutine cancels with false after its draws.
		/// </summary>
		public void CancelHandCardAnime(){
			_handCardAnime.AnimeCancel(true);
		}

		// エフェクトを出すかどうか(演出スキップ目的)
		public void SettingEffectState(){
			Dictionary<string, object> dic_betweenScenes = BetweenScenes.getDic();
			_effectoff = (((long)dic_betweenScenes[BetweenScenes.EFFECT_DRAW] == 0)?true:false);
		}
	}
}
