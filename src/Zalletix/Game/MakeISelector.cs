/*
 * Maps each hand card's event type to a selector object that opens that card's selection dialog,
 * marks which field sheep, hand cards or deck cards may be picked, and reports the picked indices.
 * A paired callback object then plays the card's effect and does the bookkeeping. A tap on a hand
 * card calls drawDialog, which builds the selector through getISelector, keeps it and the card in
 * shared fields, and sets the current card event that later taps are checked against. Flicking the
 * card calls selectedFlickHandCard, which may first ask for confirmation, then plays the slide and
 * calls the selector's Selected. Selected either runs the Yes callback or opens a second dialog
 * whose button does, and that callback starts the effect with a finish step that counts card use
 * and dead sheep, shuffles the deck and refreshes the hand. All nested classes reach scene objects
 * through the static instance set in Start, so Start must run before any of them is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using aldaTix.Std;
using aldaTix.UI;
using aldaTix.Sound;
using aldaTix.i;
using Shephy;
using Zalletix.Data;

// CardEventのIDに対応するSelectorのクラスを決めて、Selectorのペアのインターフェース(ISelector)をかませる
// Selectorの役割は、カードにセレクトマークをつける、つけないときの情報を渡す、カードが適用されたすきのメソッドを実行する
// SelectorのISelectorのペアを作って試合が終わったら使い切って終わるようにしている

namespace Zalletix.Game{
	
	public class MakeISelector : MonoBehaviour, ISetting{
		#region const
		/// <summary>
		/// Contract each card-type selector keeps: getList returns the current picks (normal false
		/// asks for the secondary pick), setFunc takes four callbacks, drawDialog opens the UI and
		/// sets _mi._nowIce, Cancel and Selected run the No or Yes path and hide the switch window,
		/// and textChangeDialog redraws the prompt.
		/// </summary>
		public interface ISelector {
		 	List<int> getList(bool normal=true);
			void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2);
			void drawDialog();
			void Cancel();
			/// <summary>
			/// Among the selectors here, only SelectField acts on normal being false; the others
			/// run the Yes callback whatever the flag.
			/// </summary>
			void Selected(bool normal=true);
			void textChangeDialog(bool selected);
		}

		/// <summary>
		/// Callback set for a card played on its own. _iCE is built at Yes time and kept, so
		/// endUpdate, which runs after the effect, calls endProcess and reads deadSheepCount on
		/// that same event instance.
		/// </summary>
		private class DialogFuncBasic{
			private ISelector _iSelector;
			private CardEvent _ce;
			private ICardEvent _iCE;
			/*
			// スライド時や、特殊処理の時の通常処理
			*/
			public DialogFuncBasic(ISelector iSelector, CardEvent ce){
				// _iCE stays null until funcYes or funcYes2 runs, so endUpdate must only be
				// reached as the finish step handed to startEffect by one of them.
				this._iSelector = iSelector;
				this._ce = ce;
			}
			/// <summary>
			/// Builds the event from the current picks and asks canUpdate; on NO the selection
			/// returns to the first hand card and nothing plays, otherwise startEffect gets the
			/// card, picks, update method and endUpdate, with false as last argument where the
			/// all-purpose-sheep path passes true.
			/// </summary>
			public void funcYes(){
				List<int> l = this._iSelector.getList();
				this._iCE = Std.getCard(l, this._ce);
				if(this._iCE.canUpdate() == canUpdateState.NO){
					// 使われへんからやめとこか
					_mi._drawManager.selectFirstHandCard();
				}else{
					// Cardを選択しているときはその結果を持ったリストを渡す
					_mi._effectManager.startEffect(this._ce, l, this._iCE.update, endUpdate, false);
				}
			}
			/// <summary>
			/// A _navigationCount of exactly 7 is moved to 8 before playing; other values are left
			/// as they are.
			/// </summary>
			public void funcYes2(){
				if(GameController._navigationCount == 7){GameController._navigationCount++;}
				List<int> l = this._iSelector.getList();
				// The extended copy l2 goes only to Std.getCard; startEffect below still receives
				// the unextended list l.
				var l2 = new List<int>(l);
				List<int> l3 = this._iSelector.getList(false);
				// Example: field picks [2, 4] and an alternate pick of 103 give l2 = [3, 2, 4]
				// while l stays [2, 4]. Only the DOMINION case binds this method, paired with a
				// SelectField whose alternate list always holds exactly one element, so l3[0]
				// exists.
				l2.Insert(0, l3[0] - 100);
				this._iCE = Std.getCard(l2, this._ce);
				_mi._effectManager.startEffect(this._ce, l, this._iCE.update, endUpdate, false);
			}
			/*
			// Updateした時の後処理
			*/
			private void endUpdate(){
				// イベント発生用スタートメソッドの実行
				_iCE.endProcess(true);
				// 倒した羊の数を集計
				var dic = BetweenScenes.getDic();
				// Runs after endProcess(true) on the played event (the all-purpose-sheep path
				// passes false). Both counters are unboxed as long, so each key must already hold
				// a long; use count goes up by one and dead sheep by this event's count.
				dic[BetweenScenes.GAME_CARD_USE_COUNT] = (long)dic[BetweenScenes.GAME_CARD_USE_COUNT]+1L;
				dic[BetweenScenes.GAME_DEAD_SHEEP_COUNT] = (long)dic[BetweenScenes.GAME_DEAD_SHEEP_COUNT]+_iCE.deadSheepCount();
				// The dictionary is written back before the shuffle and hand refresh, so the
				// counters are stored even if those steps change what the scene shows.
				BetweenScenes.setDic(dic);
				// 山札をシャッフル
				ManagerDeck.deckShuffle();
				// 手札を更新
				Controller.updateHandCard();
			}
			/*
			// カードを選んだけど、取り下げる時の通常処理
			*/
			public void funcNo(){
				// 山札をシャッフル
				ManagerDeck.deckShuffle();
				// Backing out plays nothing; only the deck order and the hand selection change.
				_mi._drawManager.selectFirstHandCard();
			}
			public void funcNo2(){
				// 山札をシャッフル
				ManagerDeck.deckShuffle();
				// Used where the card was already flicked away and a second dialog was closed:
				// besides the usual reset it calls setHideCardByHandCard with true on the played
				// card's hand index and hides the no-tap blocker that selectedFlickHandCardYes
				// switched on.
				_mi._drawManager.selectFirstHandCard();
				// うまれかわり選択キャンセル時のみ、うまれかわりを山に戻す
				int i = ManagerHandCard.getHandCardIndex(this._ce);
				_mi._drawManager.setHideCardByHandCard(i, true);
				// Without this, noTapMode would stay true and every later tap and flick would be
				// ignored.
				_mi._go_noTap.SetActive(false);
			}
		}

		/// <summary>
		/// Callback set for the all-purpose sheep. Its funcYes reads the hand picks and either
		/// discards the sheep alone or builds the selector of the picked card and rebinds that
		/// selector's callbacks to this object, so the picked card's effect plays while this
		/// endUpdate removes the sheep from the hand.
		/// </summary>
		private class DialogFuncAllPurposeSheep{
			private ISelector _iSelectorAPS;
			private ISelector _iSelector;
			private CardEvent _ceASP;
			private CardEvent _ce;
			private ICardEvent _iCE;
			/// <summary>
			/// Set in funcYes2 only when the imitated card is INSPIRATION; endUpdate then takes an
			/// INSPIRATION card back from the trash into the hand.
			/// </summary>
			private bool _wasCalledFromAllPurposeSheep;
			/*
			// スライド時や、特殊処理の時の通常処理
			*/
			public DialogFuncAllPurposeSheep(ISelector iSelectorAPS, CardEvent ceASP){
				this._iSelectorAPS = iSelectorAPS;
				this._ceASP = ceASP;
			}
			public void funcYes(){
				// Picks come from the hand, since the sheep's selector is SelectAllPurposeSheep,
				// whose getList reads hand-card picks.
				List<int> l = this._iSelectorAPS.getList();
				ICardEvent iCE = Std.getCard(l, this._ceASP);
				if(iCE.canUpdate() == canUpdateState.NO){
					// 使われへんからやめとこか
					_mi._drawManager.selectFirstHandCard();
				}else{
					if(l.Count == 1){ //全能の羊単体であれば、感化はただの捨て札になる
						// Removed from the hand and put in the trash with no effect, no statistics
						// update and no shuffle.
						ManagerHandCard.remove(this._ceASP);
						ManagerDeck.setTrashCard(this._ceASP);
						Controller.updateHandCard();
					}else{
						CardEvent ce = null;
						// Takes the first pick whose type is not ALL_PURPOSE_SHEEP as the card to
						// imitate.
						for(var i=0;i<l.Count;i++){
							ce = ManagerHandCard.getCard(l[i]);
							if(ce.type == CardEvent.Type.ALL_PURPOSE_SHEEP){continue;}
							break;
						}
						if(ce == null){
							// 使われへんからやめとこか
							_mi._drawManager.selectFirstHandCard();
						}else{
							// getISelector returns a selector already wired to basic callbacks;
							// setFunc below replaces them. _mi._selectedIS is repointed so later
							// Cancel, Selected and textChangeDialog calls from the component reach
							// the imitated card's selector.
							this._iSelector = _mi.getISelector(ce);
							this._ce = ce;
							_mi._selectedIS = this._iSelector;
							// Same slot pattern getISelector uses for these types: INSPIRATION
							// cancels through funcNo2 in both slots, DOMINION gets funcYes3 and
							// funcNo2 for its second dialog, and every other type uses the first
							// pair twice.
							if(ce.type == CardEvent.Type.INSPIRATION){
								this._iSelector.setFunc(funcYes2, funcNo2, funcYes2, funcNo2);
							}else if(ce.type == CardEvent.Type.DOMINION){
								this._iSelector.setFunc(funcYes2, funcNo, funcYes3, funcNo2);
							}else{
								this._iSelector.setFunc(funcYes2, funcNo, funcYes2, funcNo);
							}
							// ダイアログのテキストを変える
							this._iSelector.drawDialog();
							// 手札の選択枠を全能の羊に固定
							_mi._drawManager.selectHandCard(this._ceASP, SelectCard.Mode.NoSelect_Fixed);
						}
					}
				}
			}
			/// <summary>
			/// Backing out before any effect: deck shuffle and selection reset only.
			/// </summary>
			public void funcNo(){
				// 山札をシャッフル
				ManagerDeck.deckShuffle();
				_mi._drawManager.selectFirstHandCard();
			}
			public void funcNo2(){
				// 山札をシャッフル
				ManagerDeck.deckShuffle();
				_mi._drawManager.selectFirstHandCard();
				// うまれかわり選択キャンセル時のみ、うまれかわりを山に戻す
				int i = ManagerHandCard.getHandCardIndex(this._ceASP);
				_mi._drawManager.setHideCardByHandCard(i, true);
				_mi._go_noTap.SetActive(false);
			}

			/// <summary>
			/// Plays the imitated card from its selector's picks; on NO nothing plays and selection
			/// returns to the first hand card.
			/// </summary>
			private void funcYes2(){
				List<int> l = this._iSelector.getList();
				_iCE = Std.getCard(l, this._ce);
				if(_iCE.canUpdate() == canUpdateState.NO){
					// 使われへんからやめとこか
					_mi._drawManager.selectFirstHandCard();
				}else{
					_wasCalledFromAllPurposeSheep = false;
					if(_ce.type == CardEvent.Type.INSPIRATION){_wasCalledFromAllPurposeSheep = true;}
					// Cardを選択しているときはその結果を持ったリストを渡す
					_mi._effectManager.startEffect(_ce, l, _iCE.update, endUpdate, true);
				}
			}
			private void funcYes3(){
				// DOMINION second step; same leading-value construction as
				// DialogFuncBasic.funcYes2 but without the navigation step, and the first getCard
				// result is replaced by the second.
				List<int> l = this._iSelector.getList();
				this._iCE = Std.getCard(l, this._ce);
				var l2 = new List<int>(l);
				List<int> l3 = this._iSelector.getList(false);
				l2.Insert(0, l3[0] - 100);
				this._iCE = Std.getCard(l2, this._ce);
				_mi._effectManager.startEffect(this._ce, l, this._iCE.update, endUpdate, false);
			}
			/// <summary>
			/// Order matters: endProcess(false) on the imitated event first, then the sheep leaves
			/// the hand and goes to exclusion when imitating METEOR or to the trash otherwise, then
			/// the flagged INSPIRATION return, the counters, the shuffle and the hand refresh.
			/// </summary>
			private void endUpdate(){
				// イベント発生用スタートメソッドの実行
				_iCE.endProcess(false);
				// 全能の羊を削除
				ManagerHandCard.remove(_ceASP);
				// 全能の羊を捨て札に追加
				if(_ce.type == CardEvent.Type.METEOR){
					ManagerDeck.setExclusion(_ceASP);
				}else{
					ManagerDeck.setTrashCard(_ceASP);
				}
				// 感化の効果でカードを引いているときは感化を捨て札から削除して、手札に戻す
				if(_wasCalledFromAllPurposeSheep){
					// Looks up a trash card by type INSPIRATION, removes it from the trash and
					// adds it to the hand.
					CardEvent ce = ManagerDeck.getTrashCard(CardEvent.Type.INSPIRATION);
					ManagerDeck.removeTrashCard(ce);
					ManagerHandCard.setHandCard(ce);
				}
				// 倒した羊の数を集計
				var dic = BetweenScenes.getDic();
				// Same statistics update as the basic path: use count plus one, dead sheep plus
				// the imitated event's count, both read as long.
				dic[BetweenScenes.GAME_CARD_USE_COUNT] = (long)dic[BetweenScenes.GAME_CARD_USE_COUNT]+1L;
				dic[BetweenScenes.GAME_DEAD_SHEEP_COUNT] = (long)dic[BetweenScenes.GAME_DEAD_SHEEP_COUNT]+_iCE.deadSheepCount();
				BetweenScenes.setDic(dic);
				// 山札をシャッフル
				ManagerDeck.deckShuffle();
				// 手札を更新
				Controller.updateHandCard();
			}
		}
		#endregion

		#region save
		/*
		// Unityのインスペクタ上で登録するもの
		*/
		[SerializeField]
		private DrawManager _drawManager;
		[SerializeField]
		private DialogDeckScroll _dialogDeckScroll;
		/// <summary>
		/// Long-press info panel; while it is active noTapMode is true and flicks are ignored.
		/// </summary>
		[SerializeField]
		private GameObject _go_iDialogEventCard;
		/// <summary>
		/// Shared selection dialog for every selector except SelectAllPurposeSheep; its child
		/// GO_switch/Image_window is recolored per selector.
		/// </summary>
		[SerializeField]
		private GameObject _go_iDialogCardSelect;
		/// <summary>
		/// Dialog used only by SelectAllPurposeSheep.
		/// </summary>
		[SerializeField]
		private GameObject _go_iDialogTest;
		/// <summary>
		/// One-button dialog SelectDeck shows when the deck is empty.
		/// </summary>
		[SerializeField]
		private GameObject _go_iDialogOne;
		/// <summary>
		/// Confirmation dialog shown by selectedFlickHandCard; checkEtcClickCancel looks it up by
		/// this object's name to hide it.
		/// </summary>
		[SerializeField]
		private GameObject _go_iDialog;
		[SerializeField]
		private Image _image_eventCard;
		[SerializeField]
		private Image _image_cardIcon;
		[SerializeField]
		private Text _text_eventText;
		[SerializeField]
		private Sprite _sprite_iconPlus;
		[SerializeField]
		private Sprite _sprite_iconMinus;
		[SerializeField]
		private EffectManager _effectManager;
		[SerializeField]
		private Voice _voice;
		/// <summary>
		/// Input blocker switched on when a flick is confirmed and switched off by the funcNo2
		/// callbacks.
		/// </summary>
		[SerializeField]
		private GameObject _go_noTap;

		/// <summary>
		/// Window tints: field for field and deck selectors, handcard for SelectHandCard,
		/// allpurposesheep for SelectAllPurposeSheep.
		/// </summary>
		[SerializeField]
		private Color _col_field;
		[SerializeField]
		private Color _col_handcard;
		[SerializeField]
		private Color _col_allpurposesheep;

		/// <summary>
		/// Hidden while a card dialog is open so it does not double the event card's select mark;
		/// checkEtcClickCancel shows it again.
		/// </summary>
		[SerializeField]
		private GameObject _card_select_on;

		/*
		// Unityで登録しなくてもいいもの
		*/
		private ICardEvent _nowIce = null;
		/// <summary>
		/// Together with _nowIce above, holds the card tapped in drawDialog; selectors compare
		/// their own card with it to tell a plain play from one made through the all-purpose sheep.
		/// </summary>
		private CardEvent _selectedCE;
		/// <summary>
		/// Selector that receives Cancel, Selected and textChangeDialog; the all-purpose-sheep path
		/// repoints it to the imitated card's selector.
		/// </summary>
		private ISelector _selectedIS;
		[NonSerialized]
		public CardEvent _allpurposesheepSelected = null;
		/// <summary>
		/// Set in Start; every nested class reads scene objects through it.
		/// </summary>
		private static MakeISelector _mi = null;
		/// <summary>
		/// True while the confirmation dialog is open; blocks card taps and new flicks until Yes,
		/// No or cancel clears it.
		/// </summary>
		private bool _flickDialogNow = false;
		public GameObject _go_evcancel;

		/// <summary>
		/// Plain storage with -1 as its starting value.
		/// </summary>
		private int _moveSheepNumber = -1;
		public int moveSheepOn{
			get { return this._moveSheepNumber; } 
			set { this._moveSheepNumber = value; }
		}
		private int _moveSheepSelect = -1;
		public int moveSheepSelect{
			// Reading the value also calls cancelMoveSelectedByField with it, so a read is not
			// side-effect free.
			get { this._drawManager.cancelMoveSelectedByField(this._moveSheepSelect); return this._moveSheepSelect; }
			set { this._moveSheepSelect = value; }
		}
		/// <summary>
		/// 言語が日本語かどうか
		/// </summary>
		private bool _canJPN = true;
		/// <summary>
		/// Eカードを使う時、エフェクト処理をするかどうか
		/// </summary>
		private bool _canEffect = true;
		// 使用前に確認ダイアログを出すかどうか
		private bool _canUpdateCheck = true;
		/// <summary>
		/// スライドの方向(trueで通常方向)
		/// </summary>
		private bool _flickDir = true;

		/// <summary>
		/// Column name used to read _list_language rows and the font path for dialog text; both set
		/// by resetSetting.
		/// </summary>
		private string _language_type;
		private string _strFontType;
		/// <summary>
		/// Rows are picked by fixed numeric positions in the code and columns by _language_type.
		/// </summary>
		private List<Dictionary<string, string>> _list_language;
		/// <summary>
		/// Rows are found by their "id" column, which holds the card type number as text.
		/// </summary>
		private List<Dictionary<string, string>> _list_eventCard;

		#endregion

		/*
		// カードを選択できない状態かどうか
		*/
		public bool noTapMode(){
			// True while the input blocker or the long-press panel is active.
			return this._go_noTap.activeSelf || this._go_iDialogEventCard.activeInHierarchy;
		}
		public bool selectEventMode(){
			// A current card event exists only between a selector's drawDialog and a cancel or
			// confirmed flick.
			return this._nowIce != null;
		}

		public void moveSheepChangeImage(int src, int dst){
			this._drawManager.changeFieldSheep(src, dst);
		}

		/*
		// 設定を読み直す
		*/
		public void resetSetting(){
			// Every setting read here is unboxed as long, so each key must hold a long or the cast
			// throws.
			var dic = BetweenScenes.getDic();

			this._canJPN = true;
			// _canJPN is true only for LanguageType.JP.
			if((long)dic[BetweenScenes.LANGUAGE] != LanguageType.JP){
				this._canJPN = false;
			}

			long l = (long)dic[BetweenScenes.LANGUAGE];
			// EN and JP share one font path, KR and CN the other; an unknown value falls back to
			// the Japanese column and the JP/EN font.
			switch(l){
				case LanguageType.EN:_language_type = "text_en";_strFontType = Std.FONT_PATH_JP_EN;break;
				case LanguageType.JP:_language_type = "text";_strFontType = Std.FONT_PATH_JP_EN;break;
				case LanguageType.KR:_language_type = "text_kr";_strFontType = Std.FONT_PATH_KR_CN;break;
				case LanguageType.CN:_language_type = "text_cn";_strFontType = Std.FONT_PATH_KR_CN;break;
				default:
					_language_type = "text";
					_strFontType = Std.FONT_PATH_JP_EN;
					break;
			}

			this._canUpdateCheck = true;
			// A DECK_COUNT of 0 turns off the confirmation dialog before a flick; any other value
			// keeps it.
			if((long)dic[BetweenScenes.DECK_COUNT] == 0){
				this._canUpdateCheck = false;
			}
			// Slide animations play only when EFFECT_DRAW is exactly 1.
			this._canEffect = (long)dic[BetweenScenes.EFFECT_DRAW] == 1 ? true : false;
		}

		void Start(){
			// Must be set before any selector or callback runs, since they all go through _mi.
			MakeISelector._mi = this;

			resetSetting();

			// 言語とイベントカードのデータを読み込む
			_list_language = CSVReader.getCSV("CSV/language");
			// Both tables are loaded once here; resetSetting does not reload them.
			_list_eventCard = CSVReader.getCSV("CSV/eventCard");
		}

		void Update(){
		}
		/*
		// 手札をタップしたときの機能
		*/
		public void drawDialog(int index){
			// Clears the previous event and imitation first; _selectedCE is then set before the
			// selector's drawDialog, which reads it.
			this._nowIce = null;
			this._allpurposesheepSelected = null;
			this._selectedCE = ManagerHandCard.getCard(index);
			this._selectedIS = getISelector(this._selectedCE);
			this._selectedIS.drawDialog();
			// _card_select_onとイベントカードのセレクトマークが二重になるので、_card_select_onはここで消すようにする
			this._card_select_on.SetActive(false);
			// プラスのカードかどうかでマークを変える
			Dictionary<string, string> dic = CSVReader.getRaw(this._list_eventCard, "id", ((int)this._selectedCE.type).ToString());
			// A "plus" value of "1" passes true; any other text passes false.
			_mi._drawManager.effectHandCard(this._selectedCE, true, dic["plus"] == "1" ? true : false);
		}
		/*
		// 手札の選択インデックスを渡して登録、records
		*/
		public void checkClickCard(int index){
			// Ignored with no current event or while the confirmation dialog is open.
			if(this._nowIce != null && !this._flickDialogNow){
				// With the all-purpose sheep selected, the first tap only records the imitated
				// card and leaves the event unchanged; later taps are checked by the event.
				if(this._selectedCE.type == CardEvent.Type.ALL_PURPOSE_SHEEP && this._allpurposesheepSelected == null){
					// 全能の羊が選択されたら、セレクトマークを変更して、その使用を考慮に入れた状態でダイアログを更新
					this._allpurposesheepSelected = ManagerHandCard.getCard(index);
					this._selectedIS.Selected(true);
					SelectCard.Mode mode = SelectCard.Mode.NoSelect_AllpurposesheepSelected;
					// PLANNING_SHEEP and SHEEP_DOG keep a selectable mark because they pick
					// further hand cards; every other imitated card is fixed.
					if(this._allpurposesheepSelected.type == CardEvent.Type.PLANNING_SHEEP || this._allpurposesheepSelected.type == CardEvent.Type.SHEEP_DOG){mode = SelectCard.Mode.Select_AllpurposesheepSelected;}
					this._drawManager.selectHandCard(this._allpurposesheepSelected, mode);
				}else{
					// The result may name a "Field" or "HandCard" index to deselect; "Yes" is read
					// unconditionally, and 1 means the card can now be used.
					Dictionary<string, int> dic = this._nowIce.checkSelectCard(index);
					if(dic.ContainsKey("Field")){
						this._drawManager.cancelSelectedByField(dic["Field"]);
					}else if(dic.ContainsKey("HandCard")){
						this._drawManager.cancelSelectedByHandCard(dic["HandCard"]);
					}
					bool yes = dic["Yes"] == 1 ? true : false;
					this._selectedIS.textChangeDialog(yes);
					// The third argument is true only when the sheep imitates DOMINION.
					_mi._drawManager.useHandCard(this._selectedCE, yes, this._allpurposesheepSelected != null && this._allpurposesheepSelected.type == CardEvent.Type.DOMINION);		}
			}
		}
		/*
		// 選んだけど戻りたい時の戻り
		*/
		public void checkEtcClickCancel(){
			// Does nothing without both a current event and a tapped card.
			if(this._nowIce != null && this._selectedCE != null){
				if(_flickDialogNow){
					// GameObject.Find returns only active objects, so a hidden dialog is skipped
					// and the flag stays as it is.
					var iDialog = GameObject.Find(_go_iDialog.name);
					if(iDialog != null){
						var idg = iDialog.GetComponent<BasicDialog>();
						if(idg != null){
							idg.hide();
							this._flickDialogNow = false;
						}
					}
				}
				// The event is cleared before Cancel so later taps stop being checked while the No
				// callback resets selection.
				this._nowIce = null;
				this._go_evcancel.SetActive(false);
				this._selectedIS.Cancel();
				_mi._drawManager.useHandCard(this._selectedCE, false, this._allpurposesheepSelected != null && this._allpurposesheepSelected.type == CardEvent.Type.DOMINION);
				// ダイアログを落とさない場合にする
				_mi._drawManager.effectHandCard(this._selectedCE, false, false);
				this._card_select_on.SetActive(true);
			}
		}
		/*
		// 正方向スライド時と、左方向スライド時の挙動
		// 正方向: ダイアログYesを踏んだ時と同じ挙動、ステートを動かして、エフェクトを起こして、その後Updateする
		// 左方向: ダイアログNoを踏んだ時と同じ挙動、全能の羊と単体での使用で分ける
		*/
		public void selectedFlickHandCard(int index, bool normal = true){
			// Ignored with nothing tapped, while the confirmation dialog is open, or while the
			// long-press panel is showing.
			if(this._selectedCE != null && !this._flickDialogNow && !this._go_iDialogEventCard.activeInHierarchy){
				var ce = ManagerHandCard.getCard(index);
				// Only the tapped card, and only while useHandCardStatus reports it usable, can be
				// flicked.
				if(this._selectedCE == ce && _mi._drawManager.useHandCardStatus(ce)){
					// 左方向スライドの場合、全能の羊か分福は例外にいれる
					if(!normal && this._selectedCE.type != CardEvent.Type.DOMINION){
						if(!(this._selectedCE.type == CardEvent.Type.ALL_PURPOSE_SHEEP && this._allpurposesheepSelected != null && this._allpurposesheepSelected.type == CardEvent.Type.DOMINION)){
							return;
						}
					}
					this._flickDir = normal;
					if(ce.type == CardEvent.Type.ALL_PURPOSE_SHEEP && this._allpurposesheepSelected != null){
						// Checks run against the imitated card when the sheep imitates something.
						ce = this._allpurposesheepSelected;
					}
					// No confirmation for INSPIRATION or for a left-flicked DOMINION, or when
					// resetSetting turned the check off.
					if(this._canUpdateCheck && ce.type != CardEvent.Type.INSPIRATION){
						if(!(ce.type == CardEvent.Type.DOMINION && !normal)){
							List<int> l = this._selectedIS.getList();
							ICardEvent iCE = Std.getCard(l, ce);
							canUpdateState rslt = iCE.canUpdate();
							// Results ranked at or above NO_EFFECT open the dialog; lower ones
							// play straight away.
							if((int)rslt >= (int)canUpdateState.NO_EFFECT){
								aldaTix.Sound.Sound se = aldaTix.Sound.Sound.getInstance();
								se.play("SE/dialog");
								IDialog2 iDialog = this._go_iDialog.GetComponent<IDialog2>().show(null);
								iDialog.setClickEvent(0, selectedFlickHandCardYes);
								// Both the No button and the close button only clear the dialog
								// flag, leaving the card selected.
								iDialog.setClickEvent(1, selectedFlickHandCardNo);
								iDialog.setClickEvent(2, selectedFlickHandCardNo);
								iDialog.setContentFont(0, this._strFontType);
								iDialog.setContent(0, this._list_language[1][this._language_type]);
								iDialog.setContentFont(1, this._strFontType);
								// The content row is 37 plus the result's distance from NO_EFFECT:
								// NO_EFFECT gives row 37, the next state row 38.
								iDialog.setContent(1, this._list_language[37+((int)rslt-(int)canUpdateState.NO_EFFECT)][this._language_type]);
								this._flickDialogNow = true;
								return;
							}
						}
					}
					// Reached when no confirmation is needed.
					selectedFlickHandCardYes();
				}
			}
		}
		private void selectedFlickHandCardYes(){
			// Clears the event so taps during the animation are not checked.
			this._nowIce = null;
			this._flickDialogNow = false;
			if(GameController._navigationCount != 0){
				// Steps the navigation counter only at 3, 5, 9 and 11, or at 7 when flicked in the
				// normal direction.
				if(	GameController._navigationCount == 3 || 
					GameController._navigationCount == 5 ||
					(GameController._navigationCount == 7 && this._flickDir) ||
					GameController._navigationCount == 9 ||
					GameController._navigationCount == 11
				){
					GameController._navigationCount++;
				}
			}

			// Blocks input for the whole animation and effect; the callbacks hide it again where a
			// second dialog is cancelled.
			this._go_noTap.SetActive(true);
			aldaTix.Sound.Sound se = aldaTix.Sound.Sound.getInstance();
			se.play("SE/paper");
			// The slide starts here and is stopped inside the coroutine.
			if(this._canEffect){_mi._drawManager.UseHandCardSlide(this._selectedCE, true, this._flickDir);}	
			_mi._drawManager.useHandCard(this._selectedCE, false, this._allpurposesheepSelected != null && this._allpurposesheepSelected.type == CardEvent.Type.DOMINION);
			// ダイアログを落とさない場合にする
			_mi._drawManager.effectHandCard(this._selectedCE, false, false);
			StartCoroutine(selectedFlickHandCardAnimation());
		}

		private IEnumerator selectedFlickHandCardAnimation(){
			// Voice plays for the flicked card even when effects are off.
			_mi._voice.playVoice(this._selectedCE);

			if(this._canEffect){
				int frame = 300;
				// Waits while the slide runs, for at most 300 frames: a slide ending after 40
				// frames resumes after 40, one still running resumes after 300.
				yield return new WaitWhile(() => frame-- > 0 && _mi._drawManager.UseHandCardSlideStatus(this._selectedCE));
				_mi._drawManager.UseHandCardSlide(this._selectedCE, false, this._flickDir);
			}
			// METEOR is checked on the imitated card when the sheep imitates one, otherwise on the
			// flicked card.
			CardEvent _CheckCE = this._selectedCE.type == CardEvent.Type.ALL_PURPOSE_SHEEP && this._allpurposesheepSelected != null ? this._allpurposesheepSelected : this._selectedCE;
			yield return StartCoroutine(this._effectManager.EffectEventMoveCard(this._selectedCE, true, _CheckCE.type == CardEvent.Type.METEOR ? true : false, this._flickDir));
			// Right flick runs the Yes path; a left flick reaches SelectField's group dialog for
			// DOMINION.
			this._selectedIS.Selected(this._flickDir);
		}
		private void selectedFlickHandCardNo(){
			// Only clears the flag; the card stays selected and can be flicked again.
			this._flickDialogNow = false;
		}

		/*
		// ダイアログのテキストを更新
		*/
		public void changeDialogText(){
			// Does nothing without a current event and tapped card.
			if(this._nowIce != null && this._selectedCE != null){
				// Reloads settings first so a language change applies to the redrawn text.
				resetSetting();
				// 手札の使用状態に合わせてテキストを決める
				bool yes = _mi._drawManager.useHandCardStatus(this._selectedCE);
				this._selectedIS.textChangeDialog(yes);
			}
		}

		public void eventCardInfoDisp(int index){
			// Ignored while the panel is already open.
			if(this._go_iDialogEventCard.activeInHierarchy){return;}

			aldaTix.Sound.Sound se = aldaTix.Sound.Sound.getInstance();
			se.play("SE/dialog");

			// 長押しされたカードの詳細説明を個別に表示
			this._go_iDialogEventCard.SetActive(true);
			CardEvent ce = ManagerHandCard.getCard(index);
			Dictionary<string, string> dic = CSVReader.getRaw(this._list_eventCard, "id", ((int)ce.type).ToString());
			this._image_eventCard.sprite = DrawManager.getBigEventCard(ce);
			this._image_cardIcon.sprite = this._sprite_iconMinus;
			if(dic["plus"] == "1"){
				this._image_cardIcon.sprite = this._sprite_iconPlus;
			}
			// Japanese text is the default, so an unknown language keeps it along with the JP/EN
			// font.
			string str_text = dic["text"];
			string str_name = dic["name"];

			var dicc = BetweenScenes.getDic();
			long lang = (long)dicc[BetweenScenes.LANGUAGE];
			string fontpath = Std.FONT_PATH_JP_EN;
			if(lang == LanguageType.JP){
				str_text = dic["text"];
				str_name = dic["name"];
				// In SACRIFICE mode the PLAGUE card reads the "text2"/"name2" columns of the
				// chosen language instead.
				if((int)(long)dicc[BetweenScenes.GAME_MODE] == (int)Std.GameMode.SACRIFICE && int.Parse(dic["id"]) == (int)CardEvent.Type.PLAGUE){
					str_text = dic["text2"];
					str_name = dic["name2"];
				}
			}else if(lang == LanguageType.EN){
				str_text = dic["text_en"];
				str_name = dic["name_en"];
				if((int)(long)dicc[BetweenScenes.GAME_MODE] == (int)Std.GameMode.SACRIFICE && int.Parse(dic["id"]) == (int)CardEvent.Type.PLAGUE){
					str_text = dic["text2_en"];
					str_name = dic["name2_en"];
				}
			}else if(lang == LanguageType.KR){
				str_text = dic["text_kr"];
				str_name = dic["name_kr"];
				fontpath = Std.FONT_PATH_KR_CN;
				if((int)(long)dicc[BetweenScenes.GAME_MODE] == (int)Std.GameMode.SACRIFICE && int.Parse(dic["id"]) == (int)CardEvent.Type.PLAGUE){
					str_text = dic["text2_kr"];
					str_name = dic["name2_kr"];
				}
			}else if(lang == LanguageType.CN){
				str_text = dic["text_cn"];
				str_name = dic["name_cn"];
				fontpath = Std.FONT_PATH_KR_CN;
				if((int)(long)dicc[BetweenScenes.GAME_MODE] == (int)Std.GameMode.SACRIFICE && int.Parse(dic["id"]) == (int)CardEvent.Type.PLAGUE){
					str_text = dic["text2_cn"];
					str_name = dic["name2_cn"];
				}
			}
			this._text_eventText.font = Std.getFontFile(fontpath);
			this._text_eventText.text = str_text;
			// The name goes to the child "Text_content2" in the same font as the description.
			this._go_iDialogEventCard.transform.Find("Text_content2").GetComponent<Text>().font = this._text_eventText.font;
			this._go_iDialogEventCard.transform.Find("Text_content2").GetComponent<Text>().text = str_name;

			// Last sibling is drawn over the rest of the parent's children.
			this._go_iDialogEventCard.transform.SetAsLastSibling();
		}
		/*
		// カードに合わせてメソッドが対応してるインスタンス
		*/
		private ISelector getISelector(CardEvent ce){
			// Each call builds a new selector and callback object bound to this card; unknown
			// types log an error and return null.
			ISelector ret = null;
			DialogFuncBasic dialog = null;
			switch(ce.type){
				case CardEvent.Type.WOLVES:
				case CardEvent.Type.STORM:
				case CardEvent.Type.PLAGUE:
				case CardEvent.Type.METEOR:
				case CardEvent.Type.CROWDING:
				case CardEvent.Type.LIGHTNING:
				case CardEvent.Type.BE_FRUITFUL:
				case CardEvent.Type.SLUMP:
				case CardEvent.Type.FALLING_RACK:
				case CardEvent.Type.FLOURISH:
				case CardEvent.Type.GOLDEN_HOOVES:
				case CardEvent.Type.MUTTON:
					// Twelve field-targeting types share SelectField with the basic callbacks in
					// both slot pairs.
					ret = new SelectField(ce);dialog = new DialogFuncBasic(ret, ce);
					ret.setFunc(dialog.funcYes, dialog.funcNo, dialog.funcYes, dialog.funcNo); return ret;
				case CardEvent.Type.DOMINION:
					ret = new SelectField(ce);dialog = new DialogFuncBasic(ret, ce);
					// DOMINION fills the second pair with funcYes2 and funcNo2, which
					// SelectField's left-flick group dialog uses.
					ret.setFunc(dialog.funcYes, dialog.funcNo, dialog.funcYes2, dialog.funcNo2); return ret;
				case CardEvent.Type.MULTIPLY:
					ret = new SelectMultiply(ce);dialog = new DialogFuncBasic(ret, ce);
					ret.setFunc(dialog.funcYes, dialog.funcNo, dialog.funcYes, dialog.funcNo); return ret;
				case CardEvent.Type.FILL_THE_EARTH:
					ret = new SelectFillTheEarth(ce);dialog = new DialogFuncBasic(ret, ce);
					ret.setFunc(dialog.funcYes, dialog.funcNo, dialog.funcYes, dialog.funcNo); return ret;
				case CardEvent.Type.SHEEP_DOG:
				case CardEvent.Type.PLANNING_SHEEP:
					ret = new SelectHandCard(ce);dialog = new DialogFuncBasic(ret, ce);
					ret.setFunc(dialog.funcYes, dialog.funcNo, dialog.funcYes, dialog.funcNo); return ret;
				case CardEvent.Type.INSPIRATION:
					ret = new SelectDeck(ce);dialog = new DialogFuncBasic(ret, ce);
					// INSPIRATION cancels through funcNo2 in both slots, because its deck dialog
					// appears after the card was flicked away.
					ret.setFunc(dialog.funcYes, dialog.funcNo2, dialog.funcYes, dialog.funcNo2); return ret;//もとの処理への置き換え
				case CardEvent.Type.ALL_PURPOSE_SHEEP:
					ret = new SelectAllPurposeSheep(ce);DialogFuncAllPurposeSheep dialogAPS = new DialogFuncAllPurposeSheep(ret, ce);
					ret.setFunc(dialogAPS.funcYes, dialogAPS.funcNo, dialogAPS.funcYes, dialogAPS.funcNo); return ret;//もとの処理への置き換え
				case CardEvent.Type.SHEPHION:
					ret = new SelectShephion(ce);dialog = new DialogFuncBasic(ret, ce);
					ret.setFunc(dialog.funcYes, dialog.funcNo, dialog.funcYes, dialog.funcNo); return ret;//もとの処理への置き換え
				default:
					Debug.LogError("getISelector");
					return null;
			}
		}
		
		/*
		// ISelector Class --------------------------------
		*/
		#region ISelector
		private class SelectField : ISelector{
			/// <summary>
			/// SelectField picks field sheep; _funcYes2 and _funcNo2 are used only by the group
			/// dialog in Selected(false).
			/// </summary>
			private UnityAction _funcYes;
			private UnityAction _funcNo;
			private UnityAction _funcYes2;
			private UnityAction _funcNo2;
			private CardEvent _ce;
			/// <summary>
			/// Set in drawDialog; Cancel and Selected dereference it, so drawDialog must run before
			/// them.
			/// </summary>
			private GameObject objGOswitch;
			private IDialog2 iDialog;

			public SelectField(CardEvent ce){
				this._ce = ce;
			}

			/// <summary>
			/// Normal picks are field indices; otherwise a one-element list holding the deck
			/// scroll's selected sheep group.
			/// </summary>
			public List<int> getList(bool normal = true){
				List<int> ret;
				if(normal){
					ret = _mi._drawManager.getSelectListByField();
				}else{
					ret = new List<int>();
					ret.Add(_mi._dialogDeckScroll.getSelectSheepGroup());
				}
				return ret;
			}
			public void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2){
				this._funcYes = funcYes;
				this._funcNo = funcNo;
				this._funcNo2 = funcNo2;
				this._funcYes2 = funcYes2;
			}
			public void Cancel(){
				this._funcNo();
				this.objGOswitch.SetActive(false);
			}
			/// <summary>
			/// Normal direction plays the card; the other direction opens a sheep-group dialog
			/// built from the picked field sheep.
			/// </summary>
			public void Selected(bool normal = true){
				if(normal){
					this._funcYes();
					this.objGOswitch.SetActive(false);
				}else{
					this.objGOswitch.SetActive(false);
					// 山札のカードの切替と一緒に山の座標を設定してあげる
					List<List<CardSheep>> ls = ManagerSheepMountain.getCopySheepMountainCard();
					List<int> li = _mi._drawManager.getSelectListByField();
					int c = 0;
					// Each picked field sheep is pushed to the front of its group's list, and c
					// adds up the groups' getNum values.
					for(var i = 0; i<li.Count; i++){
						CardSheep cs = ManagerField.getFieldCard(li[i]);
						ls[(int)cs.group].Insert(0, cs);
						c += CardSheep.getNum(cs.group);
					}
					List<CardSheep> l = new List<CardSheep>();
					// Groups 0 through getGroup(c) are scanned, taking the top card of each
					// non-empty one; with getNum values 1 and 3, c is 4 and the scan runs through
					// getGroup(4).
					for(var i=0;i<=(int)CardSheep.getGroup(c);i++){
						if(ls[i].Count != 0){
							l.Add(ls[i][0]);
						}
					}
					_mi._dialogDeckScroll.StartSheep(l);
					var iDeck = _mi._dialogDeckScroll.GetComponent<IDialog2>().show(null);
					iDeck.setContentFont(0, _mi._strFontType);
					iDeck.setContent(0, _mi._list_language[47][_mi._language_type]);
					iDeck.setContentFont(1, _mi._strFontType);
					iDeck.setContent(1, "");
					// Yes reads the chosen group through getList(false); No and close run the
					// second cancel callback.
					iDeck.setClickEvent(0, this._funcYes2);// ③値を受け取る
					iDeck.setClickEvent(1, this._funcNo2);
					iDeck.setClickEvent(2, this._funcNo2);
				}
			}
			public void textChangeDialog(bool selected){
				// Row 10 always; when selected, row 11 follows, then row 12 if no sheep is picked
				// or an empty line if some are.
				string str = _mi._list_language[10][_mi._language_type];
				if(selected){
					str += System.Environment.NewLine + _mi._list_language[11][_mi._language_type];
					List<int> li = _mi._drawManager.getSelectListByField();
					str += System.Environment.NewLine + (li.Count == 0 ? _mi._list_language[12][_mi._language_type] : "");
				}
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, str);
			}

			public void drawDialog(){
				// 羊を上にして、アクション枠は下に呼び出す
				// しかし、山に力がかかって、死んだ場合の計算をこちらでやらないといけない。
				// しかし、山羊のカードに対して操作しているなら、適用されていないので、処理はいらない
				// しかしかしかし、エフェクトを起こさないので、選択解除時の計算が出来ない。
				List<int> li = new List<int>();
				// checkSelectCard(-1) on an event with no picks gives the initial marks and the
				// "Yes" state.
				ICardEvent iCE = Std.getCard(li, this._ce);
				Dictionary<string, int> dic = iCE.checkSelectCard(-1);
				// (some text) showing thing, like on,off
				List<CardEvent> l;
				// When playing through the all-purpose sheep, both the imitated card and the sheep
				// are passed with the marks.
				if(this._ce == _mi._selectedCE){
					l = new List<CardEvent>{
						this._ce
					};
				}else{
					l = new List<CardEvent>{
						this._ce,
						_mi._selectedCE
					};
				}
				_mi._drawManager.selectFieldCard(dic, l);

				this.iDialog = _mi._go_iDialogCardSelect.GetComponent<IDialog2>().show(null);
				this.iDialog.setClickEvent(0, _funcYes);
				this.iDialog.setClickEvent(1, _funcNo);
				this.iDialog.setClickEvent(2, _funcNo);

				this.objGOswitch = _mi._go_iDialogCardSelect.transform.FindChild("GO_switch").gameObject;
				Image img = this.objGOswitch.transform.FindChild("Image_window").gameObject.GetComponent<Image>();
				img.color = _mi._col_field;

				bool yes = dic["Yes"] == 1;
				textChangeDialog(yes);
				// The third argument is true only when this DOMINION selector serves the
				// all-purpose sheep.
				_mi._drawManager.useHandCard(_mi._selectedCE, yes, this._ce != _mi._selectedCE && this._ce.type == CardEvent.Type.DOMINION);
				// Set last; from now on checkClickCard routes taps to this event.
				_mi._nowIce = iCE;
			}
		}

		/// <summary>
		/// Field selector without initial marks: the prompt is always drawn in its selected state
		/// and only buttons 0 and 1 are bound.
		/// </summary>
		private class SelectFillTheEarth : ISelector{
			private UnityAction _funcYes;
			private UnityAction _funcNo;
			private CardEvent _ce;

			private GameObject objGOswitch;
			private IDialog2 iDialog;

			public SelectFillTheEarth(CardEvent ce){
				this._ce = ce;
			}

			public List<int> getList(bool normal = true){
				return _mi._drawManager.getSelectListByField();
			}
			public void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2){
				this._funcYes = funcYes;
				this._funcNo = funcNo;
			}
			public void Cancel(){
				this._funcNo();
				this.objGOswitch.SetActive(false);
			}
			public void Selected(bool normal = true){
				this._funcYes();
				this.objGOswitch.SetActive(false);
			}
			public void textChangeDialog(bool selected){
				string str = _mi._list_language[13][_mi._language_type];
				if(selected){
					str += System.Environment.NewLine + _mi._list_language[11][_mi._language_type];
					List<int> li = _mi._drawManager.getSelectListByField();
					str += System.Environment.NewLine + (li.Count == 0 ? _mi._list_language[12][_mi._language_type] : "");
				}
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, str);
			}

			public void drawDialog(){
				// 羊を上にして、アクション枠は下に呼び出す
				// しかし、山に力がかかって、死んだ場合の計算をこちらでやらないといけない。
				// しかし、山羊のカードに対して操作しているなら、適用されていないので、処理はいらない
				// しかしかしかし、エフェクトを起こさないので、選択解除時の計算が出来ない。
				// (some text) showing thing, like on,off
				List<CardEvent> l;
				if(this._ce == _mi._selectedCE){
					l = new List<CardEvent>{
						this._ce
					};
				}else{
					l = new List<CardEvent>{
						this._ce,
						_mi._selectedCE
					};
				}
				_mi._drawManager.selectFillTheEarth(l);

				this.iDialog = _mi._go_iDialogCardSelect.GetComponent<IDialog2>().show(null);
				this.iDialog.setClickEvent(0, _funcYes);
				this.iDialog.setClickEvent(1, _funcNo);

				this.objGOswitch = _mi._go_iDialogCardSelect.transform.FindChild("GO_switch").gameObject;
				Image img = this.objGOswitch.transform.FindChild("Image_window").gameObject.GetComponent<Image>();
				img.color = _mi._col_field;

				textChangeDialog(true);
				// The card counts as usable only when _navigationCount is 0.
				_mi._drawManager.useHandCard(_mi._selectedCE, GameController._navigationCount == 0 ? true : false, false);
				List<int> li = new List<int>();
				_mi._nowIce = Std.getCard(li, this._ce);
			}
		}

		/// <summary>
		/// Selector for cards that pick from the hand (SHEEP_DOG, PLANNING_SHEEP).
		/// </summary>
		private class SelectHandCard : ISelector{
			private CardEvent _ce;

			private GameObject objGOswitch;
			private IDialog2 iDialog;
			private UnityAction _funcYes;
			private UnityAction _funcNo;

			public SelectHandCard(CardEvent ce){
				this._ce = ce;
			}

			public List<int> getList(bool normal = true){
				return _mi._drawManager.getSelectListByHandCard();
			}
			public void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2){
				this._funcYes = funcYes;
				this._funcNo = funcNo;
			}
			public void Cancel(){
				this._funcNo();
				this.objGOswitch.SetActive(false);
			}
			public void Selected(bool normal = true){
				this._funcYes();
				this.objGOswitch.SetActive(false);
			}
			public void textChangeDialog(bool selected){
				string str = _mi._list_language[14][_mi._language_type];
				if(selected){
					str += System.Environment.NewLine + _mi._list_language[11][_mi._language_type];
					List<int> li = _mi._drawManager.getSelectListByHandCard();
					str += System.Environment.NewLine + (li.Count == 0 ? _mi._list_language[12][_mi._language_type] : "");
				}
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, str);
			}

			public void drawDialog(){
				// The hand position plus one is passed negated, so the first hand card gives -1.
				int i = ManagerHandCard.getHandCardIndex(this._ce) +1;
				List<int> li = new List<int>();
				ICardEvent iCE = Std.getCard(li, this._ce);
				// 全能の羊から使われた場合は手札の位置を指定しない
				if(_mi._allpurposesheepSelected != null){
					// When the sheep imitates this card, -255 is passed instead of a hand
					// position.
					i = 255;
				}
				Dictionary<string, int> dic = iCE.checkSelectCard(-i);
				// (some text) showing thing, like on,off
				_mi._drawManager.selectSecondHandCard(dic);

				this.iDialog = _mi._go_iDialogCardSelect.GetComponent<IDialog2>().show(null);
				this.iDialog.setClickEvent(0, _funcYes);
				this.iDialog.setClickEvent(1, _funcNo);

				this.objGOswitch = _mi._go_iDialogCardSelect.transform.FindChild("GO_switch").gameObject;
				Image img = this.objGOswitch.transform.FindChild("Image_window").gameObject.GetComponent<Image>();
				img.color = _mi._col_handcard;

				bool yes = dic["Yes"] == 1;
				textChangeDialog(yes);
				_mi._drawManager.useHandCard(_mi._selectedCE, yes, false);
				_mi._nowIce = iCE;
			}
		}

		/// <summary>
		/// Selector for INSPIRATION; the real pick happens in the deck scroll dialog opened by
		/// Selected.
		/// </summary>
		private class SelectDeck : ISelector{
			private UnityAction _funcYes;
			private UnityAction _funcNo;
			private CardEvent _ce;

			private GameObject objGOswitch;
			private IDialog2 iDialog;

			public SelectDeck(CardEvent ce){
				this._ce = ce;
			}

			public List<int> getList(bool normal = true){
				var l = ManagerDeck.getCopyDeckCard();
				// An empty deck, or no card chosen in the scroll (-1), yields an empty list.
				if(l.Count <= 0){return new List<int>();}

				int i = _mi._dialogDeckScroll.getSelectCardIndex();
				List<int> ret = new List<int>();
				if(i != -1){
					ret.Add(i);
				}
				return ret;
			}
			public void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2){
				this._funcYes = funcYes;
				this._funcNo = funcNo;
			}
			public void Cancel(){
				this._funcNo();
				this.objGOswitch.SetActive(false);
			}
			public void Selected(bool normal = true){
				this.objGOswitch.SetActive(false);

				var l = ManagerDeck.getCopyDeckCard();
				IDialog2 iDialog = null;
				// With an empty deck a one-button notice is shown, and its button runs the Yes
				// callback anyway.
				if(l.Count <= 0){
					aldaTix.Sound.Sound se = aldaTix.Sound.Sound.getInstance();
					se.play("SE/dialog");
					iDialog = _mi._go_iDialogOne.GetComponent<IDialog2>().show(null);
					iDialog.setClickEvent(0, this._funcYes);
					iDialog.setContentFont(0, _mi._strFontType);
					iDialog.setContent(0, _mi._list_language[1][_mi._language_type]);
					iDialog.setContentFont(1, _mi._strFontType);
					iDialog.setContent(1, _mi._list_language[36][_mi._language_type]);
				}else{
					_mi._dialogDeckScroll.StartDeck();
					iDialog = _mi._dialogDeckScroll.GetComponent<IDialog2>().show(null);
					iDialog.setContentFont(0, _mi._strFontType);
					iDialog.setContent(0, _mi._list_language[15][_mi._language_type]);
					iDialog.setContentFont(1, _mi._strFontType);
					iDialog.setContent(1, "");
					iDialog.setClickEvent(0, this._funcYes);// ③値を受け取る
					iDialog.setClickEvent(1, this._funcNo);
					iDialog.setClickEvent(2, this._funcNo);
				}
			}
			/// <summary>
			/// The selected flag is ignored; row 11 is always shown.
			/// </summary>
			public void textChangeDialog(bool selected){
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, _mi._list_language[11][_mi._language_type]);
			}
			public void drawDialog(){
				// 羊を上にして、アクション枠は下に呼び出す
				// しかし、山に力がかかって、死んだ場合の計算をこちらでやらないといけない。
				// しかし、山羊のカードに対して操作しているなら、適用されていないので、処理はいらない
				// しかしかしかし、エフェクトを起こさないので、選択解除時の計算が出来ない。

				// in hand card
				List<CardEvent> l;
				if(this._ce == _mi._selectedCE){
					l = new List<CardEvent>{
						this._ce
					};
				}else{
					l = new List<CardEvent>{
						this._ce,
						_mi._selectedCE
					};
				}
				_mi._drawManager.canNotSelectCard(l);
				// (some text) showing thing, like on,off
				this.iDialog = _mi._go_iDialogCardSelect.GetComponent<IDialog2>().show(null);
				this.iDialog.setClickEvent(0, _funcYes);
				this.iDialog.setClickEvent(1, _funcNo);
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, _mi._list_language[11][_mi._language_type]);

				this.objGOswitch = _mi._go_iDialogCardSelect.transform.FindChild("GO_switch").gameObject;
				Image img = this.objGOswitch.transform.FindChild("Image_window").gameObject.GetComponent<Image>();
				img.color = _mi._col_field;

				_mi._drawManager.useHandCard(_mi._selectedCE, true, false);
				List<int> li = new List<int>();
				_mi._nowIce = Std.getCard(li, this._ce);
			}
		}

		// 全能の羊を最初に選んだ時に操作する場合のインターフェース
		private class SelectAllPurposeSheep : ISelector{
			/// <summary>
			/// Opens _go_iDialogTest tinted with the all-purpose-sheep color; the hand picks read
			/// through getList choose the card to imitate.
			/// </summary>
			private CardEvent _ce;
			private GameObject objGOswitch;
			private IDialog2 iDialog;
			private UnityAction _funcYes;
			private UnityAction _funcNo;

			public SelectAllPurposeSheep(CardEvent ce){
				this._ce = ce;
			}

			public List<int> getList(bool normal = true){
				return _mi._drawManager.getSelectListByHandCard();
			}
			public void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2){
				this._funcYes = funcYes;
				this._funcNo = funcNo;
			}
			public void Cancel(){
				this._funcNo();
				this.objGOswitch.SetActive(false);
			}
			public void Selected(bool normal = true){
				this._funcYes();
				this.objGOswitch.SetActive(false);
			}
			public void textChangeDialog(bool selected){
				string str = _mi._list_language[16][_mi._language_type];
				if(selected){
					str += System.Environment.NewLine + _mi._list_language[11][_mi._language_type];
				}
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, str);
			}

			public void drawDialog(){
				// Same marking as SelectHandCard, but the hand position is always passed.
				int i = ManagerHandCard.getHandCardIndex(this._ce) +1;
				List<int> li = new List<int>();
				ICardEvent iCE = Std.getCard(li, this._ce);
				Dictionary<string, int> dic = iCE.checkSelectCard(-i);
				// (some text) showing thing, like on,off
				_mi._drawManager.selectSecondHandCard(dic);

				this.iDialog = _mi._go_iDialogTest.GetComponent<IDialog2>().show(null);
				this.iDialog.setClickEvent(0, _funcYes);
				this.iDialog.setClickEvent(1, _funcNo);

				this.objGOswitch = _mi._go_iDialogTest.transform.FindChild("GO_switch").gameObject;
				Image img = this.objGOswitch.transform.FindChild("Image_window").gameObject.GetComponent<Image>();
				img.color = _mi._col_allpurposesheep;

				bool yes = dic["Yes"] == 1;
				textChangeDialog(yes);
				_mi._drawManager.useHandCard(_mi._selectedCE, yes, false);
				_mi._nowIce = iCE;
			}
		}

		// 増殖
		private class SelectMultiply : ISelector{
			/// <summary>
			/// Plays with no picks: getList is always empty and the card is marked usable at once.
			/// </summary>
			private UnityAction _funcYes;
			private UnityAction _funcNo;
			private CardEvent _ce;

			private GameObject objGOswitch;
			private IDialog2 iDialog;

			public SelectMultiply(CardEvent ce){
				this._ce = ce;
			}

			public List<int> getList(bool normal = true){
				return new List<int>();
			}
			public void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2){
				this._funcYes = funcYes;
				this._funcNo = funcNo;
			}
			public void Cancel(){
				this._funcNo();
				this.objGOswitch.SetActive(false);
			}
			public void Selected(bool normal = true){
				this._funcYes();
				this.objGOswitch.SetActive(false);
			}
			public void textChangeDialog(bool selected){
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, _mi._list_language[11][_mi._language_type]);
			}

			public void drawDialog(){
				// 羊を上にして、アクション枠は下に呼び出す
				// しかし、山に力がかかって、死んだ場合の計算をこちらでやらないといけない。
				// しかし、山羊のカードに対して操作しているなら、適用されていないので、処理はいらない
				// しかしかしかし、エフェクトを起こさないので、選択解除時の計算が出来ない。

				// in hand card
				List<CardEvent> l;
				if(this._ce == _mi._selectedCE){
					l = new List<CardEvent>{
						this._ce
					};
				}else{
					l = new List<CardEvent>{
						this._ce,
						_mi._selectedCE
					};
				}
				_mi._drawManager.canNotSelectCard(l);
				// (some text) showing thing, like on,off
				this.iDialog = _mi._go_iDialogCardSelect.GetComponent<IDialog2>().show(null);
				this.iDialog.setClickEvent(0, _funcYes);
				this.iDialog.setClickEvent(1, _funcNo);
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, _mi._list_language[11][_mi._language_type]);

				this.objGOswitch = _mi._go_iDialogCardSelect.transform.FindChild("GO_switch").gameObject;
				Image img = this.objGOswitch.transform.FindChild("Image_window").gameObject.GetComponent<Image>();
				img.color = _mi._col_field;

				// Usable whatever the board holds; the effect decides what happens.
				_mi._drawManager.useHandCard(_mi._selectedCE, true, false);
				List<int> li = new List<int>();
				_mi._nowIce = Std.getCard(li, this._ce);
			}
		}

		/// <summary>
		/// Same flow as SelectMultiply: no picks, usable at once, prompt row 11.
		/// </summary>
		private class SelectShephion : ISelector{
			private UnityAction _funcYes;
			private UnityAction _funcNo;
			private CardEvent _ce;

			private GameObject objGOswitch;
			private IDialog2 iDialog;

			public SelectShephion(CardEvent ce){
				this._ce = ce;
			}

			public List<int> getList(bool normal = true){
				return new List<int>();
			}
			public void setFunc(UnityAction funcYes, UnityAction funcNo, UnityAction funcYes2, UnityAction funcNo2){
				this._funcYes = funcYes;
				this._funcNo = funcNo;
			}
			public void Cancel(){
				this._funcNo();
				this.objGOswitch.SetActive(false);
			}
			public void Selected(bool normal = true){
				this._funcYes();
				this.objGOswitch.SetActive(false);
			}
			public void textChangeDialog(bool selected){
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, _mi._list_language[11][_mi._language_type]);
			}

			public void drawDialog(){
				// 羊を上にして、アクション枠は下に呼び出す
				// しかし、山に力がかかって、死んだ場合の計算をこちらでやらないといけない。
				// しかし、山羊のカードに対して操作しているなら、適用されていないので、処理はいらない
				// しかしかしかし、エフェクトを起こさないので、選択解除時の計算が出来ない。

				// in hand card
				List<CardEvent> l;
				if(this._ce == _mi._selectedCE){
					l = new List<CardEvent>{
						this._ce
					};
				}else{
					l = new List<CardEvent>{
						this._ce,
						_mi._selectedCE
					};
				}
				_mi._drawManager.canNotSelectCard(l);
				// (some text) showing thing, like on,off
				this.iDialog = _mi._go_iDialogCardSelect.GetComponent<IDialog2>().show(null);
				this.iDialog.setClickEvent(0, _funcYes);
				this.iDialog.setClickEvent(1, _funcNo);
				this.iDialog.setContentFont(0, _mi._strFontType);
				this.iDialog.setContent(0, _mi._list_language[11][_mi._language_type]);

				this.objGOswitch = _mi._go_iDialogCardSelect.transform.FindChild("GO_switch").gameObject;
				Image img = this.objGOswitch.transform.FindChild("Image_window").gameObject.GetComponent<Image>();
				img.color = _mi._col_field;

				// Marked usable straight away; the event built below has no picks.
				_mi._drawManager.useHandCard(_mi._selectedCE, true, false);
				List<int> li = new List<int>();
				_mi._nowIce = Std.getCard(li, this._ce);
			}
		}
		#endregion
	}
}
