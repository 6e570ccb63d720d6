using elteRo.Scene;
using aldaTix.Sound;
using aldaTix.Std;
using Zalletix.Data;
using aldaTix.i;
using aldaTix.input;
using Shephy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Zalletix.Game
{
    public class CrumbleDeck : MonoBehaviour, ISetting
    {
        [SerializeField]
        Image[] _image_back;

        [SerializeField]
        DrawSheepMountain[] _drawSheepMountain;

        [SerializeField]
        Image _image_enemySheepCard;

        [SerializeField]
        Text _text_deckCount;

        Vector3 _pos,_rot;


        [SerializeField]
        GameObject _go_enemySheepCard;

        // Use this for initialization
        void Start()
        {
            _go_enemySheepCard.SetActive(false);
            _pos = _image_back[0].rectTransform.anchoredPosition;
            _rot = _image_back[0].rectTransform.eulerAngles;

            foreach (var item in _image_back)
            {
                item.gameObject.SetActive(true);
                var rt = item.rectTransform;
                rt.anchoredPosition = new Vector2(_pos.x + UnityEngine.Random.Range(-10f, 10f), _pos.y + UnityEngine.Random.Range(-10f, 10f));
                rt.eulerAngles = new Vector3(rt.eulerAngles.x, rt.eulerAngles.y, _rot.z + UnityEngine.Random.Range(-5f, 5f));
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (_text_deckCount != null)
            {
                drawDeck();
            }

        }

        public void resetSetting()
        {
            var dic = Data.BetweenScenes.getDic();
            _text_deckCount.gameObject.SetActive(false);
            if ((long)dic[Data.BetweenScenes.FIELD_INFO] == 0)
            {
                _text_deckCount.gameObject.SetActive(true);
            }

        }

        public void drawSheepMountain()
        {
            foreach (var item in _drawSheepMountain)
            {
                item.updatePosition();
            }
        }

        public void dispOnlySheepMountain(int index,int count)
        {
            if (index < 0 || index >= _drawSheepMountain.Length)
            {
                return;
            }

            _drawSheepMountain[index].dispOnlyPosition(count);
        }

        public Vector2 movePosSheepMountain(int index,int count,bool back)
        {
            if (index < 0 || index >= _drawSheepMountain.Length)
            {
                return new Vector2();
            }

            return _drawSheepMountain[index].getDispPosition(count,back);
        }

        public void firstDrawEnemySheep()
        {
            int turn = Controller.Turn;
            if (Controller.Turn >= 4)
            {
                turn = 3;
            }
            var rot = _image_enemySheepCard.GetComponent<RectTransform>().eulerAngles;
            _image_enemySheepCard.GetComponent<RectTransform>().eulerAngles = new Vector3(rot.x,rot.y, turn * 90);

        }

        public void drawDeck()
        {
            var tmpDeck = ManagerDeck.getCopyDeckCard();

            var num = 5;
            if (tmpDeck.Count <= 5)
            {
                num = tmpDeck.Count;
            }

            for (int i = 0; i < 5; i++)
            {
                if (i >= num)
                {
                    _image_back[i].gameObject.SetActive(false);
                    continue;
                }
                _image_back[i].gameObject.SetActive(true);
            }

            //ゼロだと何も表示しない
            _text_deckCount.text = string.Empty;
            if (tmpDeck.Count >= 1)
            {
                _text_deckCount.text = tmpDeck.Count.ToString();
            }

        }

        public IEnumerator drawEnemySheep()
        {
            if (Controller.Turn == 0)
            {
                yield break;
            }

            if (Controller.Turn >= 4)
            {
                yield break;
            }

            _image_enemySheepCard.gameObject.SetActive(false);
            var add = (Controller.Turn - 1) * 90;
            var rot = _go_enemySheepCard.GetComponent<RectTransform>().eulerAngles;
            _go_enemySheepCard.GetComponent<RectTransform>().eulerAngles = new Vector3(rot.x, rot.y, add);

            IAnimationEvent iAnime = _go_enemySheepCard.GetComponent<IAnimationEvent>();
            iAnime.reStart();
            _go_enemySheepCard.SetActive(false);
            _go_enemySheepCard.SetActive(true);

            while (!iAnime.isStart())
            {
                yield return null;
            }
            while (!iAnime.isEnd())
            {
                yield return null;
            }

            
        }

        public void ShowSheepMountain(int i_sheepMountainNum)
        {
            if(_drawSheepMountain == null) {
                return;
            }

            for (int i = 0; i < _drawSheepMountain.Length; i++)
            {
                if (i < i_sheepMountainNum)
                {
                    _drawSheepMountain[i].gameObject.SetActive(true);
                }
                else
                {
                    _drawSheepMountain[i].gameObject.SetActive(false);
                }
            }
        }

    }
}
