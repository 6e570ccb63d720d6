/*
 * Shows a horizontally scrolling list of cards in a dialog and records which one the player picks.
 * Each Start method loads a different source (deck, trash, excluded cards, or a given sheep list)
 * into _list for event cards and _listSheep for sheep cards. It then resets the selection to -1,
 * sets whether clicks are accepted and rebuilds the items through draw. setItem stores the clicked
 * item's index and either triggers the OK button at once or opens a detail dialog whose OK does
 * the same. Callers then read the choice through getSelectCardIndex or getSelectSheepGroup.
 */
using UnityEngine;
using UnityEngine.UI;
using aldaTix.i;
using System.Collections.Generic;
using Shephy;
using aldaTix.Sound;
using Zalletix.Data;
using aldaTix.Std;

namespace Zalletix.Game
{
    public class DialogDeckScroll : MonoBehaviour
    {
        [SerializeField]
        Transform _trans_insert;

        [SerializeField]
        GameObject _go_swtich;

        [SerializeField]
        GameObject _go_handCardDialog;

        [SerializeField]
        ItemDeckScroll _itemDeckScroll;

        [SerializeField]
        Image _image_handCardDialog;

        [SerializeField]
        Image _image_title_deco;

        [SerializeField]
        Image _image_cardIcon;

        [SerializeField]
        Button _button_dialogOK;

        [SerializeField]
        Button _button_dialogNO;

        [SerializeField]
        RectTransform _rt_content;

        [SerializeField]
        Sprite _sprite_iconPlus;

        [SerializeField]
        Sprite _sprite_iconMinus;

        /// <summary>
        /// Index, within _list or _listSheep, of the last clicked item; it is -1 until something is
        /// clicked after a Start call.
        /// </summary>
        int _nowIndex;
        List<CardEvent> _list;
        List<CardSheep> _listSheep;

        UnityEngine.Events.UnityAction _func;

        [SerializeField]
        Image _image_left;
        [SerializeField]
        Image _image_right;
        [SerializeField]
        ScrollRect _scrollRect;

        bool _canStart = true;
        /// <summary>
        /// False for the trash and exclusion views, which are view-only; setItem ignores clicks
        /// while it is false.
        /// </summary>
        bool _canClick = true;

        /// <summary>
        /// Total cards shown across both lists; it decides whether the scroll arrows appear.
        /// </summary>
        int _iCardNum;

        // Use this for initialization
        void Start()
        {

        }

        public void StartDeck()
        {
            _list = ManagerDeck.getCopyDeckCard();
            _listSheep = new List<CardSheep>();

            _nowIndex = -1;

            _canClick = true;

            this._iCardNum = this._list.Count + this._listSheep.Count;

            _button_dialogNO.gameObject.SetActive(true);

            _image_title_deco.gameObject.SetActive(false);

            draw();
        }

        public void StartTrash()
        {
            _list = ManagerDeck.getTrashCardDraw();
            _listSheep = new List<CardSheep>();

            _nowIndex = -1;

            _canClick = false;

            this._iCardNum = this._list.Count + this._listSheep.Count;

            _button_dialogNO.gameObject.SetActive(true);
            _image_title_deco.gameObject.SetActive(true);

            draw();
        }

        /// <summary>
        /// Only this mode fills both lists, with excluded event cards and excluded sheep cards.
        /// </summary>
        public void StartExclusion()
        {
            _list = ManagerDeck.getExclusionDraw();
            _listSheep = ManagerField.getCopyExclusionCard();
            _nowIndex = -1;

            _canClick = false;

            this._iCardNum = this._list.Count + this._listSheep.Count;

            _button_dialogNO.gameObject.SetActive(true);
            _image_title_deco.gameObject.SetActive(true);

            draw();
        }

        public void StartSheep(List<CardSheep> setlist)
        {
            _list = new List<CardEvent>();
            // Copies the caller's list, so later changes to it don't alter what is shown or what
            // getSelectSheepGroup reads.
            _listSheep = new List<CardSheep>(setlist);
            _nowIndex = -1;

            _canClick = true;

            this._iCardNum = this._list.Count + this._listSheep.Count;

            _button_dialogNO.gameObject.SetActive(true);
            _image_title_deco.gameObject.SetActive(false);

            draw();
        }

        // Update is called once per frame
        void Update()
        {
            this.SetScrollArrow();
        }

        private void SetScrollArrow()
        {
            // With fewer than six cards both arrows are fully transparent. Otherwise the arrow at
            // the reached end is hidden: at normalized position 0.05 only the right arrow shows,
            // at 0.95 only the left, and in between both show.
            if (this._iCardNum < 6)
            {
                this._image_left.color = new Color(0, 0, 0, 0);
                this._image_right.color = new Color(0, 0, 0, 0);
            }
            else
            {
                if (this._scrollRect.horizontalNormalizedPosition < 0.1f)
                {
                    this._image_left.color = new Color(1, 1, 1, 0);
                    this._image_right.color = new Color(1, 1, 1, 1);
                }
                else if (this._scrollRect.horizontalNormalizedPosition > 0.9f)
                {
                    this._image_right.color = new Color(1, 1, 1, 0);
                    this._image_left.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    this._image_left.color = new Color(1, 1, 1, 1);
                    this._image_right.color = new Color(1, 1, 1, 1);
                }
            }
        }

        public void setItem(ItemDeckScroll item)
        {
            if (!_canClick) return;

            Sound sound = Sound.getInstance();
            sound.play("SE/select1");
            _nowIndex = item.index;
            // Sheep items have no ce, so picking one confirms at once through the OK button's
            // handlers instead of opening the detail dialog.
            if (item.ce == null)
            {
                _button_dialogOK.onClick.Invoke();
                return;
            }

            IDialog2 iDialog = _go_handCardDialog.GetComponent<IDialog2>().show(null);
            // The dialog's first button confirms by running the same handlers as the OK button.
            iDialog.setClickEvent(0, _button_dialogOK.onClick.Invoke);

            //ダイアログをセット
            if (item.ce != null)
            {
                _image_handCardDialog.sprite = DrawManager.getBigEventCard(item.ce);

                var csvEC = CSVReader.getCSV("CSV/eventCard");
                // Reads the CSV row whose id column equals the card type value. A plus column of
                // "1" gives the plus icon; any other value gives the minus icon.
                var dicEC = CSVReader.getRaw(csvEC, "id", ((int)item.ce.type).ToString());
                _image_cardIcon.enabled = true;
                _image_cardIcon.sprite = _sprite_iconMinus;
                if (dicEC["plus"] == "1")
                {
                    _image_cardIcon.sprite = _sprite_iconPlus;
                }

                string addStr = string.Empty;
                var dic = BetweenScenes.getDic();
                // In SACRIFICE mode the PLAGUE card reads the alternate name2 and text2 columns.
                if ((long)dic[BetweenScenes.GAME_MODE] == (long)Std.GameMode.SACRIFICE
                    && item.ce.type == CardEvent.Type.PLAGUE)
                {
                    addStr = "2";//例外切り替え
                }

                string font = Std.FONT_PATH_JP_EN;
                string text,title;
                // Column suffix and font follow the language. JP uses the plain columns; KR and CN
                // add _kr or _cn and switch to the KR/CN font; any other language reads _en.
                // Example: KR with the plague exception reads name2_kr and text2_kr.
                if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.JP)
                {
                    title = dicEC["name" + addStr];
                    text = dicEC["text" + addStr];
                }
                else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.KR)
                {
                    title = dicEC["name" + addStr + "_kr"];
                    text = dicEC["text" + addStr + "_kr"];
                    font = Std.FONT_PATH_KR_CN;
                }
                else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.CN)
                {
                    title = dicEC["name" + addStr + "_cn"];
                    text = dicEC["text" + addStr + "_cn"];
                    font = Std.FONT_PATH_KR_CN;
                }
                else
                {
                    title = dicEC["name" + addStr + "_en"];
                    text = dicEC["text" + addStr + "_en"];
                }
                iDialog.setContentFont(0,font);
                iDialog.setContentFont(1, font);
                // Content slot 0 takes the body text and slot 1 takes the title.
                iDialog.setContent(0, text);
                iDialog.setContent(1, title);
            }
            else
            {
                _image_handCardDialog.sprite = DrawManager.getBigSheepCard(item.cs);
                iDialog.setContent(0, string.Empty);
                iDialog.setContent(1, CardSheep.getNum(item.cs.group) + "ひつじ");
                _image_cardIcon.enabled = false;
            }
        }

        public int getSelectCardIndex()
        {
            // Returns -1 whenever the live deck is empty, whatever was clicked. Otherwise it
            // returns the stored index, which is still -1 if nothing was picked.
            if (ManagerDeck.getCopyDeckCard().Count == 0)
            {
                return -1;
            }
            return _nowIndex;
        }

        public int getSelectSheepGroup()
        {
            // Expects a sheep item to have been picked since the last Start; with _nowIndex at -1
            // the list access throws.
            return (int)_listSheep[_nowIndex].group;
        }

        void draw()
        {
            // Scrolls the content back to its left edge and destroys every item from the previous
            // view before building the new ones.
            var vec = _rt_content.anchoredPosition;
            vec.x = 0;
            _rt_content.anchoredPosition = vec;

            _itemDeckScroll.gameObject.SetActive(false);
            foreach (Transform item in _trans_insert)
            {
                Destroy(item.gameObject);
            }

            //イベントカード
            for (int i = 0; i < _list.Count; i++)
            {
                CardEvent ce = _list[i];
                // Event items come first, then sheep items. Each index counts within its own list,
                // so ce or cs tells which list it refers to.
                ItemDeckScroll item = Instantiate(_itemDeckScroll);
                item.image_card.sprite = DrawManager.getEventCard(ce);
                item.index = i;
                item.ce = ce;
                item.cs = null;
                item.transform.SetParent(_trans_insert, false);
                item.gameObject.SetActive(true);
            }
            //羊カード
            for (int i = 0; i < _listSheep.Count; i++)
            {
                CardSheep cs = _listSheep[i];
                ItemDeckScroll item = Instantiate(_itemDeckScroll);
                item.image_card.sprite = DrawManager.getSheepCard(cs);
                item.index = i;
                item.ce = null;
                item.cs = cs;
                item.transform.SetParent(_trans_insert, false);
                item.gameObject.SetActive(true);

                // While GameController._navigationCount is 7, every sheep card except group TEN is
                // greyed and its Button child disabled, so only TEN cards can be picked.
                if (GameController._navigationCount == 7)
                {
                    if (cs.group != CardSheep.Group.TEN)
                    {
                        item.image_card.color = Color.gray;
                        item.transform.Find("Button").gameObject.SetActive(false);
                    }
                }

            }

        }
    }
}
