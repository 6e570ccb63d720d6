/*
 * Mirrors the game state held by ManagerSheepMountain, ManagerField and ManagerHandCard onto Unity
 * UI images for the sheep deck, the field slots and the hand slots. resetCard redraws everything
 * from fresh copies of that state. The select and noselect methods then set each SelectCard's mode
 * to decide which cards the player may pick, and tutorial steps in GameController._navigationCount
 * narrow those choices. Hand-card calls go through _eventCard2, which points at either the fixed
 * _eventCard slots or the scroll view's cards, so resetCard or resetCard2 must run first. A
 * CardEvent is matched to its slot by its position in the hand copy, so slot order has to follow
 * hand order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using Shephy;

namespace Zalletix.Game
{
    public class DrawManager : MonoBehaviour
    {

        [SerializeField]
        private SelectCard[] _sheepCardField;
        [SerializeField]
        private SelectCard[] _eventCard;

        private Sprite _sprite_noCard;

        [SerializeField]
        private HandCardScrollView _handCardScrollView;

        /// <summary>
        /// Active set of hand slots that every hand-card method indexes into; it stays null until
        /// resetCard (fixed slots) or resetCard2 (scroll view cards) assigns it.
        /// </summary>
        private SelectCard[] _eventCard2;


        /// <summary>
        /// Slot i matches entry i of ManagerSheepMountain.getSheepDeckDraw().
        /// </summary>
        public Image[] _sheepCardDeck;



        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Redraws the deck, the field and, when the scroll view is hidden, the fixed hand slots.
        /// Deck entries whose group is NON are left as they were rather than hidden. For the hand,
        /// slots past the hand size stay disabled: with 3 cards and 5 slots, slots 0 to 2 show
        /// sprites and slots 3 and 4 are hidden.
        /// </summary>
        public void resetCard()
        {

            List<CardSheep> csList = ManagerSheepMountain.getSheepDeckDraw();

            for (int i = 0; i < csList.Count; i++)
            {
                if (csList[i].group != CardSheep.Group.NON)
                {
                    _sheepCardDeck[i].enabled = true;
                    _sheepCardDeck[i].sprite = getSheepCard(csList[i]);
                }
            }


            // Every field slot is hidden first, so slots left over from an earlier, larger field
            // don't stay visible after the loop below fills only the first Count slots.
            foreach (SelectCard sc in _sheepCardField)
            {
                sc._image_card.enabled = false;
            }

            csList = ManagerField.getCopyFieldCard();
            for (int i = 0; i < csList.Count; i++)
            {
                _sheepCardField[i]._image_card.enabled = true;

                _sheepCardField[i]._image_card.sprite = getSheepCard(csList[i]);

            }

            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();

            // When the scroll view is active, resetCard2 draws the hand instead, and _eventCard2
            // is left untouched here.
            if (!_handCardScrollView.gameObject.activeSelf)
            {
                for (int j = 0; j < _eventCard.Length; j++)
                {
                    _eventCard[j]._image_card.enabled = false;



                    if (j < ceList.Count)
                    {
                        _eventCard[j]._image_card.enabled = true;
                        _eventCard[j]._image_card.sprite = getEventCard(ceList[j]);
                    }
                }

                // Must be assigned before selectFirstHandCard, which iterates _eventCard2.
                _eventCard2 = _eventCard;
                selectFirstHandCard();
            }
        }

        // スクロール汎用カードUI用の関数
        public void resetCard2()
        {

            // カードスクロールを使えるかチェック
            if (_handCardScrollView.gameObject.activeSelf)
            {
                _handCardScrollView.resetCard();
                _eventCard2 = _handCardScrollView.getList().ToArray(); // リストを配列に変換し、汎用配列にもたせる

            }

            // Runs even when the scroll view is inactive, relying on _eventCard2 having been set
            // earlier by resetCard.
            selectFirstHandCard();
        }

        /// <summary>
        /// An index outside the active hand slots is ignored.
        /// </summary>
        public void setHandCard(Sprite sprite, int index)
        {
            if (index < 0 || index >= _eventCard2.Length)
                return;


            _eventCard2[index]._image_card.enabled = true;
            _eventCard2[index]._image_card.sprite = sprite;

        }


        /// <summary>
        /// Sets the default picking state: field slots are unmarked and each hand card opens a
        /// dialog when selected. During the tutorial, steps 3, 5 and 7 allow only the card whose
        /// _index is 0, step 9 only _index 3, and step 11 only _index 2. For example, at step 9 a
        /// card with _index 1 is greyed. Other tutorial steps leave every card selectable.
        /// </summary>
        public void selectFirstHandCard()
        {

            foreach (SelectCard sc in _sheepCardField)
            {
                sc.setMode(SelectCard.Mode.NoSelect_NoMark);
            }


         



            SelectCard.Mode mode;

            foreach (SelectCard sc in _eventCard2)
            {
                mode = SelectCard.Mode.Select_Dialog;


                
                if (GameController._navigationCount != 0) // チュートリアル
                {
                    if ((GameController._navigationCount == 3 && sc._index != 0)
                    || (GameController._navigationCount == 5 && sc._index != 0)
                    || (GameController._navigationCount == 7 && sc._index != 0 )
                    || (GameController._navigationCount == 9 && sc._index != 3)
                    || (GameController._navigationCount == 11 && sc._index != 2)
                        )
                    {
                        mode = SelectCard.Mode.NoSelect_SolidColor; 
                        
                    }
                    
                }
                
                


                sc.setMode(mode);
            }
        }

        /// <summary>
        /// check_list is keyed by slot index as a string and must hold a key for every slot below
        /// the hand size, or the lookup throws KeyNotFoundException. A value of 1 makes the slot
        /// selectable (greyed at tutorial step 2). Any other value leaves the slot's previous mode,
        /// and slots past the hand size are unmarked.
        /// </summary>
        public void selectSecondHandCard(Dictionary<string, int> check_list)
        {

            List<CardSheep> csList;
            csList = ManagerField.getCopyFieldCard();
            for (int i = 0; i < csList.Count; i++)
            {
                // Field cards that are present are all greyed, so only hand cards can be picked.
                _sheepCardField[i].setMode(SelectCard.Mode.NoSelect_SolidColor);

            }

            // イベントカード
            List<CardEvent> ceList;
            ceList = ManagerHandCard.getCopyHandCard();
            for (int i = 0; i < _eventCard2.Length; i++)
            {
                if (i < ceList.Count)
                {
                    if (check_list[i.ToString()] == 1)
                    {
                        if (GameController._navigationCount == 2)
                        {
                            _eventCard2[i].setMode(SelectCard.Mode.NoSelect_SolidColor);
                        }
                        else
                        {
                            _eventCard2[i].setMode(SelectCard.Mode.Select_Mask);

                        }
                    }
                }
                else
                {
                    _eventCard2[i].setMode(SelectCard.Mode.NoSelect_NoMark);

                }
            }

        }


        /// <summary>
        /// The slot is found by the card's position in a fresh copy of the hand.
        /// </summary>
        public void selectHandCard(CardEvent ce, SelectCard.Mode mode)
        {

            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();
            int index = ceList.IndexOf(ce);

            _eventCard2[index].setMode(mode);

        }

        /// <summary>
        /// With disp set, the card's sprite is copied onto the slide image (_image_slide, or
        /// _image_slide_re when normal is false) and the slot's own card image is hidden, so only
        /// the sliding copy is seen. With disp cleared, only HandCardSlide is called, and the card
        /// image is not re-enabled here.
        /// </summary>
        public void UseHandCardSlide(CardEvent ce, bool disp, bool normal = true)
        {

            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();
            int index = ceList.IndexOf(ce);

            if (disp)
            {
                if (normal)
                {
                    _eventCard2[index]._image_slide.enabled = true;
                    _eventCard2[index]._image_slide.sprite = getEventCard(ce);
                }
                else
                {
                    _eventCard2[index]._image_slide_re.enabled = true;
                    _eventCard2[index]._image_slide_re.sprite = getEventCard(ce);
                }

                this.setnoCardByHandCard(index);
            }

            _eventCard2[index].HandCardSlide(disp, normal);




        }

        public bool UseHandCardSlideStatus(CardEvent ce)
        {

            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();
            int index = ceList.IndexOf(ce);

            return _eventCard2[index]._bSlideOn;

        }

        /// <summary>
        /// With Slide set, the position comes from the slide image; otherwise it is the slot's
        /// transform position.
        /// </summary>
        public Vector2 getHandCardPosition(CardEvent ce, bool Slide, bool normal = true)
        {
            Vector2 vec;

            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();
            int index = ceList.IndexOf(ce);

            if (Slide)
            {
                vec = _eventCard2[index].getHandCardSlidePosition(normal);
            }
            else
            {
                vec = _eventCard2[index].transform.position; // 渡し方が中心ではなく 一番左下
            }

            return vec;
        }


        public void useHandCard(CardEvent ce, bool disp, bool bDominion = false)
        {

            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();
            int index = ceList.IndexOf(ce);

            // The dominion style is used when the card itself is DOMINION or when bDominion forces
            // it.
            _eventCard2[index].HandCardYajirusi(disp, (ce.type == CardEvent.Type.DOMINION || bDominion) ? true : false);

        }

        public void effectHandCard(CardEvent ce, bool disp, bool good = false)
        {

            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();
            int index = ceList.IndexOf(ce);

            _eventCard2[index].HandCardEffect(disp, good);

        }

        public bool useHandCardStatus(CardEvent ce)
        {
            List<CardEvent> ceList = ManagerHandCard.getCopyHandCard();
            int index = ceList.IndexOf(ce);

            return _eventCard2[index].HandCardYajirusiStatus();

        }






        /// <summary>
        /// Greys every present field card and every hand card except those in ce.
        /// </summary>
        public void canNotSelectCard(List<CardEvent> ce = null)
        {

            List<CardSheep> csList;
            csList = ManagerField.getCopyFieldCard();
            for (int i = 0; i < csList.Count; i++)
            {
                _sheepCardField[i].setMode(SelectCard.Mode.NoSelect_SolidColor);

            }

            this.noselectHandCard(ce);
        }


        /// <summary>
        /// Lets the player pick an empty field slot. Slots at or past the field count become
        /// Select_Mask: with 3 cards and 7 slots, slots 3 to 6 are selectable, and with 0 cards
        /// every slot is.
        /// </summary>
        public void selectFillTheEarth(List<CardEvent> ce = null)
        {

            // 場のカード
            List<CardSheep> csList;
            csList = ManagerField.getCopyFieldCard();
            for (int i = 0; i < _sheepCardField.Length; i++)
            {
                _sheepCardField[i].setMode(SelectCard.Mode.NoSelect_SolidColor); // ぜんぶ表示できないようにしておく
                if (i > csList.Count - 1) //あった場所はselect
                {
                    //チュートリアル　差分 と場4枚の時は最後の1枚を選択できないに
                    if (GameController._navigationCount != 0 && 
                        (GameController._navigationCount == 2 || (GameController._navigationCount== 5 && i == _sheepCardField.Length -1))
                       )
                        continue;

                    _sheepCardField[i].setMode(SelectCard.Mode.Select_Mask);

                }
            }

            // スクロールカードでイベントを使えるようにする
            this.noselectHandCard(ce);

        }

        /// <summary>
        /// A field card is selectable when its check_list entry, keyed by index as a string, is 1.
        /// Tutorial step 2 greys all field cards, and step 3 leaves only index 1 open.
        /// </summary>
        public void selectFieldCard(Dictionary<string, int> check_list, List<CardEvent> ce = null)
        {


            // 場のカード
            List<CardSheep> csList;
            csList = ManagerField.getCopyFieldCard();
            for (int i = 0; i < csList.Count; i++)
            {
                SelectCard.Mode mode = check_list[i.ToString()] == 1 ? SelectCard.Mode.Select_Mask : SelectCard.Mode.NoSelect_SolidColor;
                if (GameController._navigationCount  != 0 )
                {
                    if (GameController._navigationCount == 2 || (GameController._navigationCount == 3 && i != 1))
                        // 追加の太陽の恵み　はテストなので場のカードを選択できないに 流れ星も
                        mode = SelectCard.Mode.NoSelect_SolidColor;
                }



                _sheepCardField[i].setMode(mode);

            }

            this.noselectHandCard(ce);

        }

        /// <summary>
        /// Hand cards listed in ce keep whatever mode they already have. Other held cards are
        /// greyed, and slots past the hand size are unmarked. With ce null, every held card is
        /// greyed.
        /// </summary>
        private void noselectHandCard(List<CardEvent> ce)
        {
            // スクロールカードでイベントを使えるようにする

            List<CardEvent> ceList;

            ceList = ManagerHandCard.getCopyHandCard();
            for (int i = 0; i < _eventCard2.Length; i++)
            {
                if (i < ceList.Count)
                {
                    if (ce != null)
                    {
                        if (ce.Contains(ceList[i]))
                            continue;
                    }

                    _eventCard2[i].setMode(SelectCard.Mode.NoSelect_SolidColor); // 選択できない

                }
                else
                {
                    _eventCard2[i].setMode(SelectCard.Mode.NoSelect_NoMark); // 選択できない

                }
            }
        }


        /// <summary>
        /// Returns a field slot to the selectable, unselected state. Out-of-range indices are
        /// ignored.
        /// </summary>
        public void cancelSelectedByField(int index)
        {

            if (_sheepCardField.Length <= index || index < 0)
                return;


            _sheepCardField[index].setMode(SelectCard.Mode.Select_Mask);

        }

        public void cancelSelectedByHandCard(int index)
        {

            if (_eventCard2.Length <= index || index < 0)
                return;

        


            SelectCard.Mode mode;

            // A slot in the Select_AllpurposesheepSelected mode keeps that mode, so cancelling
            // doesn't clear it.
            mode= (_eventCard2[index]._mode == SelectCard.Mode.Select_AllpurposesheepSelected) ? SelectCard.Mode.Select_AllpurposesheepSelected:SelectCard.Mode.Select_Mask;

            _eventCard2[index].setMode(mode);


       }

        /// <summary>
        /// Unlike cancelSelectedByField, this leaves the slot unmarked and not selectable.
        /// </summary>
        public void cancelMoveSelectedByField(int index)
        {




            if (_sheepCardField.Length <= index || index < 0)
                return;


            _sheepCardField[index].setMode(SelectCard.Mode.NoSelect_NoMark);

        }


        public void setHideCardByField(int index, bool fg)
        {

            if (_sheepCardField.Length <= index || index < 0)
                return;


            _sheepCardField[index]._image_card.enabled = fg;

        }

        public void setHideCardByHandCard(int index, bool fg)
        {

            if (_eventCard2.Length <= index || index < 0)
                return;

            // setNormalModeDisp runs before visibility is set.
            _eventCard2[index].setNormalModeDisp();

            _eventCard2[index]._image_card.enabled = fg;


        }

        public void setnoCardByHandCard(int index)
        {
            if (_eventCard2.Length <= index || index < 0)
                return;


            _eventCard2[index]._image_card.enabled = false;

        }








        /// <summary>
        /// Returns the indices of selected field slots in ascending order.
        /// </summary>
        public List<int> getSelectListByField()
        {
            List<int> list = new List<int>();


            for (int i = 0; i < _sheepCardField.Length; i++)
            {
                if (_sheepCardField[i].isSelected)
                {
                    list.Add(i);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the indices of selected active hand slots in ascending order.
        /// </summary>
        public List<int> getSelectListByHandCard()
        {
            List<int> list = new List<int>();


            for (int i = 0; i < _eventCard2.Length; i++)
            {
                if (_eventCard2[i].isSelected)
                {
                    list.Add(i);
                }
            }

            return list;

        }

        /// <summary>
        /// Adds CardSheep.getNum for each selected field slot, reading the card at the same index
        /// from ManagerField, so slot i must show field card i. If the selected cards give 3 and
        /// 10, the total is 13.
        /// </summary>
        public int getSelectTotalSheep()
        {
            CardSheep cs;

            int total = 0;

            for (int i = 0; i < _sheepCardField.Length; i++)
            {
                if (_sheepCardField[i].isSelected)
                {
                    cs = ManagerField.getFieldCard(i);

                    total += CardSheep.getNum(cs.group);
                }
            }

            return total;
        }



        /// <summary>
        /// Swaps only the displayed sprites. Field state is unchanged, and both indices must be
        /// below the current field count.
        /// </summary>
        public void changeFieldSheep(int src,int dst)
        {

            List<CardSheep> cs;

            cs = ManagerField.getCopyFieldCard();

            if (cs.Count <= src || src < 0 || cs.Count <= dst || dst < 0)
            {
                return;
            }

            Sprite temp = _sheepCardField[src]._image_card.sprite;
            _sheepCardField[src]._image_card.sprite = _sheepCardField[dst]._image_card.sprite;
            _sheepCardField[dst]._image_card.sprite = temp;

        }


        public void setFieldSheepImage(int index,CardSheep cs)
        {

            // The bound is Std.MAX_SHEEP_MOUNTAIN, not the slot array length.
            if (index < 0 || index > Std.MAX_SHEEP_MOUNTAIN -1)
            {
                return;
            }

            _sheepCardField[index]._image_card.sprite = getSheepCard(cs);
            _sheepCardField[index]._image_card.enabled = true;

        }


        /// <summary>
        /// Shows the given list regardless of ManagerField's state and hides the slots after it, up
        /// to Std.MAX_SHEEP_MOUNTAIN.
        /// </summary>
        public void dispOnlyFieldSheep(List<CardSheep> list_cs)
        {

            int i= 0;

            for (;i< list_cs.Count;i++)
            {
                _sheepCardField[i]._image_card.enabled = true;
                _sheepCardField[i]._image_card.sprite = getSheepCard(list_cs[i]);
            }

            for (; i < Std.MAX_SHEEP_MOUNTAIN; i++)
            {
                _sheepCardField[i]._image_card.enabled = false;
            }


        }


        /// <summary>
        /// Builds the path from the group number and design: if getNum gives 3 and designNo is 1,
        /// it loads "Shephy_small/h3_1" and uses its first sprite.
        /// </summary>
        public static Sprite getSheepCard(CardSheep cs)
        {
            int group = CardSheep.getNum(cs.group);

            Sprite[] sprites = Resources.LoadAll<Sprite>("Shephy_small/h" + group + "_" + cs.designNo);
            Sprite sprite = sprites[0];

            if (sprite == null)
            {
                return null;
            }

            return sprite;

        }


        public static Sprite getEventCard(CardEvent ce)
        {
            // The type's numeric value is padded to two digits, so a value of 5 gives "event05".
            // Certain BE_FRUITFUL and DOMINION designs replace this with fixed sheets below.
            string s_name = "Shephy_small/event" + ((int)ce.type).ToString("00"); // イベントカード

            if (ce.type == CardEvent.Type.BE_FRUITFUL)
            {
                if (ce.designNo == 1)
                {
                    s_name = "Shephy_small/event22";
                }
                else if (ce.designNo == 2)
                {
                    s_name = "Shephy_small/event23";
                }

            }else if (ce.type == CardEvent.Type.DOMINION)
            {
                if (ce.designNo == 1)
                {
                    s_name = "Shephy_small/event21";
                }
            }

            Sprite[] sprites = Resources.LoadAll<Sprite>(s_name);
            Sprite sprite = sprites[0];

            return sprite;

        }


        /// <summary>
        /// Same naming as getSheepCard, but loaded from the "Shephy" folder for the larger display.
        /// </summary>
        public static Sprite getBigSheepCard(CardSheep cs)
        {
            int group = CardSheep.getNum(cs.group);

             // 太陽の恵み用 見せる場所が大きいので
            
            Sprite[] sprites = Resources.LoadAll<Sprite>("Shephy/h" + group + "_" + cs.designNo);
            Sprite sprite = sprites[0];

            if (sprite == null)
            {
                return null;
            }

            return sprite;

        }

        /// <summary>
        /// Uses the same mapping as getEventCard from the "Shephy" folder, so any change to one
        /// mapping must be copied to the other.
        /// </summary>
        public static Sprite getBigEventCard(CardEvent ce)
        {

			string s_name = "Shephy/event" + ((int)ce.type).ToString("00");

            if (ce.type == CardEvent.Type.BE_FRUITFUL)
            {
                if (ce.designNo == 1)
                {
                    s_name =  "Shephy/event22";
                }
                else if (ce.designNo == 2)
                {
                    s_name =  "Shephy/event23";
                }

            }
            else if (ce.type == CardEvent.Type.DOMINION)
            {
                if (ce.designNo == 1)
                {
                    s_name = "Shephy/event21";
                }
            }

            Sprite[] sprites = Resources.LoadAll<Sprite>(s_name);
            

            Sprite sprite = sprites[0];
           



            return sprite;

        }


    }
}
