/*
 * Runs a two-step event card picker. setupPlusEventCard fills _transform_insertData with toggles
 * for cards whose CSV plus column is 1, and savePlusEventCard records the checked IDs in
 * _list_plus before moving to setupMinusEventCard, which does the same for plus-0 cards and
 * _list_minus. Both setups destroy and rebuild the toggles from the cached eventCard CSV and
 * restore checks from the saved lists. changeCounter updates the on-screen counts.
 * OnClick_nextScene checks that the minus count fits the plus count, then writes all IDs as one
 * underscore-joined string to BetweenScenes and changes scene. The language column and font chosen
 * in Start are used for every dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using aldaTix.Std;
using aldaTix.Sound;
using aldaTix.i;
using Zalletix.Data;
using Zalletix.Setting;
using UnityEngine.UI;
using Shephy;

//マルチ
namespace Zalletix.SelectEventCard
{
    public class EventCardScrollView : MonoBehaviour
    {

        [SerializeField] private GameObject _plusDraw;
        [SerializeField] private GameObject _minusDraw;
        [SerializeField] private GameObject _iDialog;
        [SerializeField] private Transform _transform_insertData;
        [SerializeField] ToggleEventCard _toggleEventCard;
        [SerializeField] private elteRo.Scene.MChangeScene _mChangeScene;
        [SerializeField] private elteRo.Scene.DirectChangeScene _directChangeScene;

        [SerializeField] private Text _text_plusCount;
        [SerializeField] private Text _text_minusNowCount;
        [SerializeField] private Text _text_minusMaxCount;
        [SerializeField] private GameObject _go_imgplus;
        [SerializeField] private GameObject _go_imgminus;

        /// <summary>
        /// Rows of CSV/eventCard, loaded on the first setup call and reused after that.
        /// </summary>
        private List<Dictionary<string, string>> _list_eventCard;
        /// <summary>
        /// IDs checked on the plus screen, one entry per checked toggle, so a card shown several
        /// times can appear here several times.
        /// </summary>
        private List<int> _list_plus = new List<int>();
        private List<int> _list_minus = new List<int>();
        private Sound _sound;


        private List<Dictionary<string, string>> _list_language;
        private string _language_type;
        private string _str_font_type;
        [SerializeField] UnityEngine.UI.Image _image_left;
        [SerializeField] UnityEngine.UI.Image _image_right;
        [SerializeField] ScrollRect _scrollRect;

        /// <summary>
        /// False while a setup rebuilds the toggles, so changeCounter ignores the toggle changes
        /// made during the rebuild.
        /// </summary>
        private bool _canChange = true;

        // Use this for initialization
        void Start()
        {
            _sound = Sound.getInstance();

            _list_language = CSVReader.getCSV("CSV/language");

            //言語設定を読み込む
            var dic = BetweenScenes.getDic();
            // Japanese, and any value not matched below, uses the plain text column with the JP/EN
            // font.
            _language_type = "text";
            _str_font_type = Shephy.Std.FONT_PATH_JP_EN;
            if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.EN)
            {
                _language_type = "text_en";
            }
            else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.KR)
            {
                _language_type = "text_kr";
                _str_font_type = Shephy.Std.FONT_PATH_KR_CN;
            }
            else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.CN)
            {
                _language_type = "text_cn";
                _str_font_type = Shephy.Std.FONT_PATH_KR_CN;
            }

            _text_plusCount.font = Shephy.Std.getFontFile(_str_font_type);
            _text_plusCount.text = "0";
            _text_minusNowCount.font = Shephy.Std.getFontFile(_str_font_type);
            _text_minusNowCount.text = "0";
            _text_minusMaxCount.font = Shephy.Std.getFontFile(_str_font_type);
            _text_minusMaxCount.text = "0";

            // The template toggle stays inactive; only its clones are shown.
            _toggleEventCard.gameObject.SetActive(false);
            setupPlusEventCard();
        }

        // Update is called once per frame
        void Update()
        {
            SetScrollArrow();
        }

        private void SetScrollArrow()
        {
            // horizontalNormalizedPosition is 0 at the left end and 1 at the right: the left arrow
            // is hidden near the left end and the right arrow near the right end.
            if (_scrollRect.horizontalNormalizedPosition < 0.1f)
            {
                _image_left.color = new Color(1, 1, 1, 0);
                _image_right.color = new Color(1, 1, 1, 1);
            }
            else if (_scrollRect.horizontalNormalizedPosition > 0.9f)
            {
                _image_left.color = new Color(1, 1, 1, 1);
                _image_right.color = new Color(1, 1, 1, 0);
            }
            else
            {
                _image_left.color = new Color(1, 1, 1, 1);
                _image_right.color = new Color(1, 1, 1, 1);
            }
        }

        //プラスに入れるイベントカードを選ぶ
        public void setupPlusEventCard()
        {
            _canChange = false;

            _plusDraw.SetActive(true);
            _minusDraw.SetActive(false);

            _go_imgplus.SetActive(true);
            _go_imgminus.SetActive(false);

            //表示生成
            if (_list_eventCard == null)
            {
                _list_eventCard = CSVReader.getCSV("CSV/eventCard");
            }

            // Destroy takes effect at the end of the frame, so the old toggles remain children
            // until then.
            foreach (Transform trans in _transform_insertData)
            {
                Destroy(trans.gameObject);
            }

            //plusのときはplusが1のものしか生成しない 
            List<Dictionary<string, string>> temp = CSVReader.getRawS(_list_eventCard, "plus", "1");

            //効果とイベントカードの親密度アップ、はレベルアップさせる必要(in Rule)があるので
            Dictionary<string, string> efect = CSVReader.getRaw(temp, "id", ((int)Shephy.CardEvent.Type.EFECT).ToString());
            // The EFECT row is appended twice more and the INTIMACY_UP row once more, so those
            // cards get extra toggles and can be picked more than once.
            temp.Add(efect);
            temp.Add(efect);
            Dictionary<string, string> intiLoveUpCard = CSVReader.getRaw(temp, "id", ((int)Shephy.CardEvent.Type.INTIMACY_UP).ToString());
            temp.Add(intiLoveUpCard);


            temp.Sort((a, b) => int.Parse(a["id"]) - int.Parse(b["id"]));   //Id順に並び替える
            // tempPlus refers to the same list as _list_plus, so each match below is overwritten
            // with EMPTY in _list_plus itself, and every saved ID turns on just one toggle; for
            // example, EFECT saved twice checks the first two of its three toggles.
            // savePlusEventCard later rebuilds the list from the toggles.
            List<int> tempPlus = _list_plus;
            foreach (var raw in temp)
            {
                var instance = Instantiate(_toggleEventCard);

                Shephy.CardEvent card = new Shephy.CardEvent();
                card.type = (Shephy.CardEvent.Type)(int.Parse(raw["id"]));

                instance._image_card.sprite = Zalletix.Game.DrawManager.getBigEventCard(card);
                instance.cardID = int.Parse(raw["id"]);
                instance._toggle_selected.isOn = false;

                //今の状態にイベントカードがあればトグルオン
                int index = tempPlus.IndexOf(instance.cardID);
                if (index >= 0)
                {
                    tempPlus[index] = (int)Shephy.CardEvent.Type.EMPTY;
                    instance._toggle_selected.isOn = true;
                }

                instance.gameObject.SetActive(true);
                instance.transform.SetParent(_transform_insertData, false);
            }

            _canChange = true;
        }

        public void savePlusEventCard()
        {
            _list_plus.Clear();

            //トグルを探す
            foreach (Transform trans in _transform_insertData)
            {
                ToggleEventCard searchToggle = trans.gameObject.GetComponent<ToggleEventCard>();
                if (searchToggle._toggle_selected.isOn)
                {
                    _list_plus.Add(searchToggle.cardID);
                }
            }

            // Between 1 and 11 plus cards are accepted; otherwise a two-slot dialog explains the
            // rule and the screen stays on the plus step.
            if (_list_plus.Count <= 0 || _list_plus.Count > 11)  //設定した文を追加
            {
                _sound.play("SE/dialog");
                var dialog = _iDialog.GetComponent<IDialog2>().show();
                dialog.setContentFont(0, _str_font_type);
                dialog.setContent(0, _list_language[(int)DIALOG_CONSTANT.TUTORIAL_1][_language_type]);
                dialog.setContentFont(1, _str_font_type);
                dialog.setContent(1, CSVReader.changeTextLine(_list_language[(int)DIALOG_CONSTANT.EVENT_CARD_1][_language_type]));
                return;
            }
            _sound.play("SE/ok");

            //マイナスへ移動
            setupMinusEventCard();
        }


        //マイナスに入れるイベントカードを選ぶ
        public void setupMinusEventCard()
        {
            _canChange = false;

            _plusDraw.SetActive(false);
            _minusDraw.SetActive(true);
            _go_imgplus.SetActive(false);
            _go_imgminus.SetActive(true);

            //リストに設定されていない親密度アップと効果を除外
            if (_list_eventCard == null)
            {
                _list_eventCard = CSVReader.getCSV("CSV/eventCard");
            }

            foreach (Transform trans in _transform_insertData)
            {
                Destroy(trans.gameObject);
            }

            //minusのときはplusが0のものしか生成しない
            List<Dictionary<string, string>> temp = CSVReader.getRawS(_list_eventCard, "plus", "0");
            // Unlike the plus step, each card appears once and no IDs are consumed; a toggle is on
            // if its ID is anywhere in _list_minus.
            foreach (var raw in temp)
            {
                var instance = Instantiate(_toggleEventCard);

                Shephy.CardEvent card = new Shephy.CardEvent();
                card.type = (Shephy.CardEvent.Type)(int.Parse(raw["id"]));
                instance._image_card.sprite = Zalletix.Game.DrawManager.getBigEventCard(card);
                instance.cardID = int.Parse(raw["id"]);
                instance._toggle_selected.isOn = false;

                if (_list_minus.IndexOf(instance.cardID) >= 0)
                {
                    instance._toggle_selected.isOn = true;
                }

                instance.gameObject.SetActive(true);
                instance.transform.SetParent(_transform_insertData, false);
            }

            _canChange = true;
        }

        //マイナスカードリストを保存
        public void saveMinusEventCard()
        {
            // Rebuilds the minus selection from the current toggles; it runs before leaving the
            // minus screen in either direction, so the choice is kept.
            _list_minus.Clear();

            //トグルを探す回数の多い処理　
            foreach (Transform trans in _transform_insertData)
            {
                ToggleEventCard searchToggle = trans.gameObject.GetComponent<ToggleEventCard>();
                if (searchToggle._toggle_selected.isOn)
                {
                    _list_minus.Add(searchToggle.cardID);
                }
            }
        }

        public void OnClick_backPlus()
        {
            _sound.play("SE/ng");
            //値を保存
            saveMinusEventCard();
            // Rebuilding the plus screen restores its checks from _list_plus.
            setupPlusEventCard();
        }

        public void OnClick_nextScene()
        {
            saveMinusEventCard();
            int minusCount = 0;
            // Required minus count: 1 or 2 plus cards need 0, 3 need 1, and 4 or more need the
            // plus count minus 2; for example, 5 plus cards need exactly 3 minus cards and 11 need
            // 9.
            if (_list_plus.Count <= 2) { minusCount = 0; }
            if (_list_plus.Count == 3) { minusCount = 1; }
            if (_list_plus.Count >= 4) { minusCount = _list_plus.Count - 2; }
            if (minusCount != _list_minus.Count)		//この条件を満たさない場合は始められない
            {
                _sound.play("SE/dialog");
                var dialog = _iDialog.GetComponent<IDialog2>().show();
                // The message is EVENT_CARD_2, the plus count, EVENT_CARD_3 and a newline,
                // followed by EVENT_CARD_4 when no minus cards are needed, or otherwise by
                // EVENT_CARD_5, the required count and EVENT_CARD_6.
                string str = _list_language[(int)DIALOG_CONSTANT.EVENT_CARD_2][_language_type] + _list_plus.Count.ToString() + _list_language[(int)DIALOG_CONSTANT.EVENT_CARD_3][_language_type] + System.Environment.NewLine;
                if (minusCount <= 0)
                {
                    str = str + _list_language[(int)DIALOG_CONSTANT.EVENT_CARD_4][_language_type];
                }
                if (minusCount > 0)
                {
                    str = str + _list_language[(int)DIALOG_CONSTANT.EVENT_CARD_5][_language_type] + minusCount.ToString() + _list_language[(int)DIALOG_CONSTANT.EVENT_CARD_6][_language_type];
                }
                dialog.setContentFont(0, _str_font_type);
                dialog.setContent(0, _list_language[(int)DIALOG_CONSTANT.TUTORIAL_1][_language_type]);
                dialog.setContentFont(1, _str_font_type);
                dialog.setContent(1, str);
                return;
            }

            _sound.play("SE/ok");
            //マルチプレイ必ずセットすること！(保存するデータのIDのみを保存するための区切り)
            var dic = BetweenScenes.getDic();
            string str_cardIdList = string.Empty;
            // Plus IDs are joined with _, then each minus ID is appended with a leading _; for
            // example, plus [3,5,7] and minus [2] give 3_5_7_2.
            foreach (var i in _list_plus)
            {
                if (str_cardIdList != string.Empty) str_cardIdList += "_";
                str_cardIdList += i.ToString();
            }
            foreach(var i in _list_minus)
            {
                str_cardIdList = str_cardIdList + "_" + i.ToString();
            }

            dic[BetweenScenes.SELECT_EVENT_CARD] = str_cardIdList;
            BetweenScenes.setDic(dic);
            // This scene change goes through MChangeScene, unlike backScene, which uses
            // DirectChangeScene.
            _mChangeScene.OnClick();
        }

        //選択中のトグル数を数えてカウンターに表示する
        public void changeCounter()
        {
            if (!_canChange)
            {
                return;
            }
            _sound.play("SE/select1");

            // Counts the checked toggles under the container; the same count serves whichever
            // screen is active.
            int toggleCount = 0;
            foreach (Transform trans in _transform_insertData)
            {
				ToggleEventCard toggleEvent = trans.gameObject.GetComponent<ToggleEventCard>();
                if (toggleEvent._toggle_selected.isOn)
                {
                    toggleCount++;
                }
            }

            if (_plusDraw.activeSelf)
            {
                _text_plusCount.text = toggleCount.ToString();
                // Shows the minus count the current plus choice would require, computed as toggles
                // minus 2 clamped to 0..9. This matches the rule in OnClick_nextScene for up to 11
                // cards; for example, 3 toggles show 1.
                int max = toggleCount - 2;
                if (max > 9) max = 9;
                if (max < 0) max = 0;
                _text_minusMaxCount.text = max.ToString();
            }

            if (_minusDraw.activeSelf)
            {
                _text_minusNowCount.text = toggleCount.ToString();
            }
        }

        public void backScene()
        {
            _sound.play("SE/ng");
            //StartMenuに戻っちゃうシーンなので正規のBackが利用できない。
            _directChangeScene.changeScene("PostLoves");
        }
    }
}
