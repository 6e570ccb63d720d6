/*
 * Shows a paged gallery of 23 event cards followed by every sheep card. It reads from save data
 * which sheep cards are still locked, and unlocks the completion achievement when none are. Start
 * builds the list once. draw fills the slot array for the current page, the arrow buttons and
 * flicks change page with wraparound, and clicking an open slot shows its card large in a dialog.
 */
using elteRo.Scene;
using aldaTix.Sound;
using aldaTix.Std;
using aldaTix.input;
using Shephy;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zalletix.Game;
using Zalletix.Data;

namespace Zalletix.Gallery
{
    public class Gallery : MonoBehaviour
    {
        [SerializeField]
        ItemGallery[] _array;

        [SerializeField]
        Text _text_max;

        [SerializeField]
        Text _text_now;

        [SerializeField]
        GameObject _go_dialog;

        [SerializeField]
        Image _image_bigCard;

        [SerializeField]
        Sprite _sprite_backCard;

        [SerializeField]
        DirectChangeScene _directChangeScene;

        int _nowPage;
        int _maxPage;
        Sound _sound;

        List<Data> _list_data = new List<Data>();

        /// <summary>
        /// Card numbers of the event cards, in the order they appear at the front of the gallery;
        /// each is cast to CardEvent.Type when drawn.
        /// </summary>
        int[] eventCardTbl = new int[] {
            12, 22, 23, 11, 6, 19, 21, 17, 18, 16, 1, 9,
            2, 4, 5, 3, 8, 15, 10, 13, 7, 14, 20
        };

        // Use this for initialization
        void Start()
        {
            _sound = Sound.getInstance();
            _go_dialog.SetActive(false);

            var csvEC = CSVReader.getCSV("CSV/eventCard");
            for (int i = 0; i < this.eventCardTbl.Length; i++)
            {
                var data = new Data();
                data.isCardEvent = true;
                data.cardNo = this.eventCardTbl[i];
                _list_data.Add(data);
            }

            var allCheck = true;
            var dic = SaveData.getDic();
            for (int i = 0; i < Std.MAX_SHEEP_MOUNTAIN; i++)
            {
                for (int j = 0; j < Std.MAX_SHEEP_MOUNTAIN; j++)
                {
                    var data = new Data();
                    data.isCardEvent = false;
                    data.cardNo = i;
                    data.cardNoSub = j + 1;
                    data.canDraw = true;
                    // A zero saved value means the sheep card is still locked: it stays in the
                    // list but is drawn face down and can't be opened. The key uses the zero-based
                    // j, while cardNoSub stores j + 1. The cast unboxes the stored value, so it
                    // must be a long.
                    if ((long)dic[SaveData.SHEEP_CARD_LOCK + i + "_" + j] == 0)
                    {
                        allCheck = false;
                        data.canDraw = false;
                    }
                    _list_data.Add(data);
                }
            }

            if (allCheck)
            {
                AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_GALLERY_COMPLETE);
            }


            // Last page index, zero-based. Example: 47 entries over 12 slots gives 46 / 12 = 3, so
            // there are pages 0 to 3 and the total label shows 4.
            _maxPage = (_list_data.Count - 1) / _array.Length;
            _text_max.text = (_maxPage + 1).ToString();
            _nowPage = 0;

            draw();
        }

        private bool _click_check;

        /// <summary>
        /// Runs after the frame's clicks, so a close clicked this frame has already set
        /// _click_check. A right flick goes back a page and a left flick goes forward, with no
        /// sound, and the flag is cleared every frame.
        /// </summary>
        void LateUpdate()
        {
            //フリックした時に処理
            if (!_click_check && MFInput.nowType == MFInput.InputType.Flick)
            {
                if (MFInput.nowDirection == MFInput.DirectionType.Right)
                {
                    OnClick_left(false);
                }
                else if (MFInput.nowDirection == MFInput.DirectionType.Left)
                {
                    OnClick_right(false);
                }
            }
            _click_check = false;
        }

        void draw()
        {
            // Slot i on this page shows entry _array.Length * _nowPage + i. Slots past the end of
            // the list are hidden and made unclickable, which can only happen on the last page.
            int num0 = _array.Length * _nowPage;
            for (int i = 0; i < _array.Length; i++)
            {
                var item = _array[i];
                item.gameObject.SetActive(false);
                item.canClick = false;
                int num1 = num0 + i;
                if (_list_data.Count <= num1) continue;

                var data = _list_data[num1];
                item.canClick = true;
                item.gameObject.SetActive(true);
                if (data.isCardEvent)
                {
                    CardEvent eventCard = new CardEvent();
                    eventCard.type = (CardEvent.Type)data.cardNo;
                    item._image_card.sprite = DrawManager.getBigEventCard(eventCard);
                }
                if (!data.isCardEvent)
                {
                    CardSheep sheepCard = new CardSheep();
                    sheepCard.group = (CardSheep.Group)data.cardNo;
                    sheepCard.designNo = data.cardNoSub;
                    // Sheep cards start face down and unclickable, and turn face up and clickable
                    // only when canDraw is true.
                    item.canClick = false;
                    item._image_card.sprite = _sprite_backCard;
                    if (data.canDraw)
                    {
                        item.canClick = true;
                        item._image_card.sprite = DrawManager.getBigSheepCard(sheepCard);
                    }
                }
            }
            _text_now.text = (_nowPage + 1).ToString();
        }

        public void OnClick_left(bool sound)
        {
            if (sound)
            {
                _sound.play("SE/ok");
            }
            _nowPage--;
            // Stepping back from page 0 wraps to the last page, and stepping forward from the last
            // page wraps to 0.
            if (_nowPage < 0)
            {
                _nowPage = _maxPage;
            }
            draw();
        }

        public void OnClick_right(bool sound)
        {
            if (sound)
            {
                _sound.play("SE/ok");
            }
            _nowPage++;
            if (_nowPage > _maxPage)
            {
                _nowPage = 0;
            }
            draw();
        }

        public void OnClick_close()
        {
            _sound.play("SE/ng");
            _go_dialog.SetActive(false);
            // Keeps LateUpdate from turning the page on a flick reported in this same frame.
            _click_check = true;
        }

        public void OnClick_return()
        {
            _sound.play("SE/ng");
            _directChangeScene.changeScene("Menu");
        }

        public void setItem(ItemGallery item)
        {
            // Empty slots and locked sheep slots have canClick false, so they never open the
            // dialog. Otherwise the slot's current sprite is reused as the big card.
            if (!item.canClick) return;

            _sound.play("SE/ok");
            _image_bigCard.sprite = item._image_card.sprite;
            _go_dialog.SetActive(true);
        }

        /// <summary>
        /// One gallery entry. cardNo is the event type value for event cards and the sheep group
        /// index for sheep cards; cardNoSub is the 1-based design number and is used only for
        /// sheep.
        /// </summary>
        class Data
        {
            public bool isCardEvent;
            public bool canDraw;
            public int cardNo;
            public int cardNoSub;
        }
    }
}
