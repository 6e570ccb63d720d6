/*
 * Drives one card's on-screen state during card selection, either in the hand or elsewhere as set
 * by isHandCard. setMode stores the Mode and sets the matching markers, tint and raised position.
 * OnClick then reacts according to that Mode and reports to _makeISelector, which cancels, opens
 * the card dialog or registers the tapped index. The other public methods toggle arrows, slide
 * targets and highlight effects that only hand cards show, and SetCardCanSelect can block taps
 * outright.
 */
using UnityEngine;
using UnityEngine.UI;
using aldaTix;
using aldaTix.Sound;
using aldaTix.i;
using Zalletix.Data;
using Shephy;

namespace Zalletix.Game{
	public class SelectCard : MonoBehaviour{
		[SerializeField]public int _index;
		public MakeISelector _makeISelector;
		[SerializeField] GameObject _go_canSelect;
		[SerializeField] GameObject _go_canSelected;
		[SerializeField] GameObject _go_selected;
		[SerializeField] GameObject _go_yajirusi;
		[SerializeField] GameObject _go_slide;
		[SerializeField] GameObject _go_allpurposesheepSelected;
		[SerializeField] GameObject _go_select1;
		[SerializeField] GameObject _go_select2;
		[SerializeField] GameObject _go_yajirusi_re;
		[SerializeField] GameObject _go_slide_re;
		public Image _image_card;
		public Image _image_slide;
		public Image _image_slide_re;
		[SerializeField] bool isHandCard;
		/// <summary>
		/// Resting y of a raised hand card; 0 means the card is not raised.
		/// </summary>
		private float base_pos_y;
		[System.NonSerialized]public bool _bInfoDialogOpen;
		[System.NonSerialized]public bool _bSlideOn;

		public enum Mode {
			Select_Mask,
			Select_Dialog,
			NoSelect_SolidColor,
			NoSelect_NoMark,
			NoSelect_Fixed,
			NoSelect_OnMark,
			NoSelect_AllpurposesheepSelected,
			Select_AllpurposesheepSelected,
		}
		bool _selected;
		public bool isSelected {
			get {
				return _selected;
			}
		}
		GameObject _go_nowSelect;
		[System.NonSerialized]public Mode _mode = Mode.NoSelect_NoMark;
		Sound _sound;
		private bool _bCanSelect = true;
		void Start () {
			base_pos_y = 0;
			_selected = false;
			_go_canSelect.SetActive(false);
			_go_canSelected.SetActive(false);
			_go_selected.SetActive(false);
			if(_go_allpurposesheepSelected != null)
			{
				_go_allpurposesheepSelected.SetActive(false);
			}
			if( _go_slide != null ) {
				_go_slide.SetActive(false);
			}
			_sound = Sound.getInstance();
		}

		void Update () {
		}

		public void OnClick() {

			//常に入力不可な状態のチェック
			if (_makeISelector.noTapMode())
			{
				return;
			}

			// カードが選択不可モードだったら抜ける
			if (!_bCanSelect)
			{
				return;
			}

			// In unselectable modes the selector handles the tap as a click elsewhere.
			if (_mode == Mode.NoSelect_NoMark || _mode == Mode.NoSelect_SolidColor) {
				_makeISelector.checkEtcClickCancel();
				return;
			}
			// Opening the dialog switches the card to NoSelect_Fixed, so the Select_Mask check
			// below does not also run for this tap.
			if (_mode == Mode.Select_Dialog) {
				CardEvent e = ManagerHandCard.getCard( _index );
				if( e == null ) {
					return;
				}
				_sound.play( "SE/select1" );
				HandCardPositionUp(true);
				_go_selected.gameObject.SetActive(true);
				_selected = true;
				_makeISelector.drawDialog( _index );
				_makeISelector._go_evcancel.SetActive(true);
				_mode = Mode.NoSelect_Fixed;
			}
			if (_mode == Mode.Select_Mask || _mode == Mode.Select_AllpurposesheepSelected) {
				// The canSelected marker doubles as the toggle state. Only Select_Mask moves the
				// card, since setMode has already raised cards in the all-purpose-sheep mode.
				if (_go_canSelected.gameObject.activeSelf) {
					if (_mode == Mode.Select_Mask)
					{
						HandCardPositionUp(false);
					}
					_go_canSelected.gameObject.SetActive(false);
					_go_canSelect.gameObject.SetActive(true);
					_selected = false;
				}else{
					if (_mode == Mode.Select_Mask)
					{
						HandCardPositionUp(true);
					}
					_go_canSelected.gameObject.SetActive(true);
					_go_canSelect.gameObject.SetActive(false);
					_selected = true;
				}
				// Plays select1 for hand cards and select2 for the others.
				_sound.play( "SE/select" + (isHandCard ? "1":"2") );
				_makeISelector.checkClickCard(_index);
			}
		}

		/// <summary>
		/// Modes with no block here, such as NoSelect_OnMark, only store _mode and leave the
		/// display as it was.
		/// </summary>
		public void setMode(Mode mode){
			_mode = mode;
			if (mode == Mode.Select_Mask)
			{
				HandCardPositionUp(false);
				_image_card.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				_go_canSelect.SetActive(true);
				_go_canSelected.SetActive(false);
				_go_selected.gameObject.SetActive(false);
				_selected = false;
			}
			// Only an unselected card is greyed to 0.7; a selected card keeps its look unless the
			// count-9 case below applies.
			if (mode == Mode.NoSelect_SolidColor && !isSelected)
			{
				_image_card.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
				_go_canSelect.SetActive(false);
				_go_canSelected.SetActive(false);
				_go_selected.gameObject.SetActive(false);
				_selected = false;
			}
			if (mode == Mode.NoSelect_Fixed)
			{
				HandCardPositionUp(true);
				_go_canSelect.SetActive(false);
				_go_canSelected.SetActive(false);
				_go_selected.gameObject.SetActive(true);
				_selected = true;
			}
			if (mode == Mode.NoSelect_AllpurposesheepSelected)
			{
				HandCardPositionUp(true);
				_go_canSelect.SetActive(false);
				_go_canSelected.SetActive(false);
				_go_selected.gameObject.SetActive(false);
				if(_go_allpurposesheepSelected != null)
				{
					_go_allpurposesheepSelected.gameObject.SetActive(true);
				}
				_selected = true;
			}
			if (mode == Mode.Select_AllpurposesheepSelected)
			{
				HandCardPositionUp(true);
				_go_canSelect.SetActive(true);
				_go_canSelected.SetActive(false);
				_go_selected.gameObject.SetActive(false);
				_go_allpurposesheepSelected.gameObject.SetActive(true);
				_selected = false;
			}
			if (mode == Mode.Select_Dialog || mode == Mode.NoSelect_NoMark)
			{
				HandCardPositionUp(false);
				_image_card.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				_go_canSelect.SetActive(false);
				_go_canSelected.SetActive(false);
				_go_selected.gameObject.SetActive(false);
				if(_go_allpurposesheepSelected != null)
				{
					_go_allpurposesheepSelected.gameObject.SetActive(false);
				}
				_selected = false;
			}
			// When the tutorial counter is 9, a selected card is also lowered, greyed and
			// unselected.
			if (GameController._navigationCount == 9 && mode == Mode.NoSelect_SolidColor && isSelected)
			{
				HandCardPositionUp(false);
				_image_card.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
				_go_canSelect.SetActive(false);
				_go_canSelected.SetActive(false);
				_go_selected.gameObject.SetActive(false);
				_selected = false;
			}
		}
	
		// set == trueで持ち上げ
		private void HandCardPositionUp(bool set)
		{
			if( isHandCard ) {
				// A raise records the resting y and adds 17 to it; a lower restores that y and
				// resets base_pos_y to 0.
				if (set && base_pos_y == 0) {
					base_pos_y = this.transform.position.y;
					this.transform.position = new Vector3( this.transform.position.x, base_pos_y + 17, this.transform.position.z);

				}else if (!set && base_pos_y != 0) {
					this.transform.position = new Vector3( this.transform.position.x, base_pos_y, this.transform.position.z);
					base_pos_y = 0;
				}				
			}
		}

		// set == trueで矢印表示
		public void HandCardYajirusi(bool set, bool bDouble = false)
		{
			if( isHandCard ) {
				if (_go_yajirusi != null) {
					_go_yajirusi.SetActive(set);
				}
				// The second arrow is switched only when bDouble is true, so turning the arrows
				// off without it leaves that arrow as it was.
				if (bDouble && _go_yajirusi_re != null)
				{
					_go_yajirusi_re.SetActive(set);
				}
			}
		}
		public bool HandCardYajirusiStatus(){
			if( isHandCard ) {
				// activeInHierarchy is false whenever a parent is inactive, even if the arrow
				// itself is active.
				return _go_yajirusi.activeInHierarchy;
			}
			return false;
		}

		// set == trueで中央スライドON
		// noneで普通のやつ
		public void HandCardSlide(bool set, bool normal = true)
		{
			if( isHandCard ) {
				// Turning the slide on hides the selected marker, and normal picks which of the
				// two slide objects is toggled.
				if( set ) {
					_go_selected.gameObject.SetActive(false);
					_bSlideOn = true;
				}else{
					_bSlideOn = false;
				}
				if( normal && _go_slide != null ) {
					_go_slide.SetActive(set);
				}
				else if( !normal && _go_slide_re != null ) {
					_go_slide_re.SetActive(set);
				}
			}
		}

		// スライド場所を返す
		public Vector2 getHandCardSlidePosition( bool normal = true ) {
			GameObject obj = normal ? _go_slide : _go_slide_re;
			// Adds the slide object's anchored offset, scaled from a 1280-wide layout to the
			// screen, to the card's position; for example, an offset of (100, 0) on a 1920-wide
			// screen adds (150, 0).
			return (Vector2)gameObject.transform.position + obj.GetComponent<RectTransform>().anchoredPosition*Screen.width/1280f;
		}

		// モードチェンジされたときに、通常のに戻す
		public void setNormalModeDisp() {
			_go_canSelect.SetActive(false);
			_go_canSelected.SetActive(false);
			_go_selected.gameObject.SetActive(false);
			if(_go_allpurposesheepSelected != null)
			{
				_go_allpurposesheepSelected.gameObject.SetActive(false);
			}
		}
		public void HandCardEffect(bool set, bool good) {
			if( isHandCard ) {
				if( set ) {
					// The chosen effect is remembered so that a later call with set false hides
					// the same one.
					_go_nowSelect = good ? _go_select1 : _go_select2;
					_go_nowSelect.SetActive(true);
				} else if( _go_nowSelect != null ) {
					_go_nowSelect.SetActive(false);
					_go_nowSelect = null;
				}
			}
		}
		public void SetCardCanSelect(bool bCanSelectFlag)
		{
			// While this is false, OnClick returns before any mode handling.
			_bCanSelect = bCanSelectFlag;
		}
	}
}
