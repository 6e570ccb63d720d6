/*
 * Draws one sheep pile, for the group set in the inspector, as a stack of card backs topped by a
 * face card, and gives world positions on that pile. updatePosition takes the remaining count from
 * ManagerSheepMountain, and dispOnlyPosition shows any given count. Awake caches the face card's
 * starting position, which marks a full pile, together with a half-cell offset and a screen-width
 * scale that getDispPosition applies.
 */
using UnityEngine;
using UnityEngine.UI;
using Shephy;

namespace Zalletix.Game
{
    public class DrawSheepMountain : MonoBehaviour
    {

        [SerializeField]
        private Image[] _image_sheepCardBack;

        [SerializeField]
        private CardSheep.Group _group;

        [SerializeField]
        private Image _image_sheepCard;

        [SerializeField]
        private GridLayoutGroup _gridLayoutGroup;

        private float _aspect;

        private Vector2 _image_sheepCard_lastPos;
        private Vector2 _image_sheepCard_lastMovePos;
        Vector2 _image_sheepCard_baseSize;

        void Awake()
        {
            // Screen width over a 1280 reference: at 1920 pixels wide this is 1.5.
            _aspect = Screen.width / 1280f;

            _image_sheepCard_lastPos = _image_sheepCard.rectTransform.anchoredPosition;

            // Half a grid cell with y negated, added to an anchored position in getDispPosition
            // before scaling.
            _image_sheepCard_baseSize = _gridLayoutGroup.cellSize/2;
            _image_sheepCard_baseSize.y = -_image_sheepCard_baseSize.y;
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void updatePosition()
        {
            int count = ManagerSheepMountain.getRemainingSheepCard(_group);

            updatePositionSub(count);
        }

        public void dispOnlyPosition(int count)
        {
            if (count < 0 || count > Std.MAX_SHEEP_MOUNTAIN)
                count = 0;

            updatePositionSub(count);

        }

        /// <summary>
        /// With back set, returns the slot where card number count would land (back image count, or
        /// the cached last position near full). Otherwise it returns the current top card's slot,
        /// count minus one, and a count of 0 leaves a zero offset. The result is the transform
        /// position plus (slot + half cell) times _aspect.
        /// </summary>
        public Vector2 getDispPosition(int count, bool back)
        {
            Vector2 backPosition;

         

            backPosition = new Vector2();
            if (back)
            {

                if (count < Std.MAX_SHEEP_MOUNTAIN-1)
                    backPosition = _image_sheepCardBack[count].rectTransform.anchoredPosition;
                else
                    backPosition = _image_sheepCard_lastPos;
            }
            else
            {
                if (count != 0)
                {
                    if (count != Std.MAX_SHEEP_MOUNTAIN)
                        backPosition = _image_sheepCardBack[count - 1].rectTransform.anchoredPosition;
                    else
                        backPosition = _image_sheepCard_lastPos;

                }

            }

            backPosition = (Vector2)transform.position  + (backPosition+ _image_sheepCard_baseSize)*_aspect;

            return backPosition;
        }
        /// <summary>
        /// Hides everything, then shows count minus one backs and puts the face card on back slot
        /// count minus one. With count 4, backs 0 to 2 are shown and the face card sits at back 3.
        /// A full pile puts it at its cached starting position.
        /// </summary>
        private void updatePositionSub(int count)
        {

            _image_sheepCard.gameObject.SetActive(false);
            foreach (Image card in _image_sheepCardBack)
            {
                card.gameObject.SetActive(false);
            }

            for (int i = 0; i < count - 1; i++)
            {
                _image_sheepCardBack[i].gameObject.SetActive(true);
            }


            if (count != 0)
            {
                _image_sheepCard.gameObject.SetActive(true);

                if (count != Std.MAX_SHEEP_MOUNTAIN)
                {
                    RectTransform rt = _image_sheepCardBack[count -1].rectTransform;

                    _image_sheepCard.rectTransform.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y);
                }
                else
                {
                    _image_sheepCard.rectTransform.anchoredPosition = _image_sheepCard_lastPos;
                }
            }
        }
    }
}
