/*
 * Plays a sequence of story panels: one GameObject from _array is active at a time, and
 * OnClick_next advances through them until the last one hands over to nextScene, while BGM chosen
 * by _poIndex plays. When the SUB_TITLE flag is 1 and both subtitle lists are filled, SetStoryText
 * localizes the subtitle Text objects from a CSV. Each panel's display list is then revealed in
 * step with its check list: ShowNextText, called every frame from Update, shows the next display
 * item once the matching check Image is more than half opaque. For panels with an Animator, the
 * tap prompt stays hidden until the animation's first pass ends.
 */
using System.Collections.Generic;
using UnityEngine;
using aldaTix.Sound;
using aldaTix.Std;
using Shephy;
using Zalletix.Data;

namespace Zalletix.PostLoves
{
    public class StoryController : MonoBehaviour
    {
        /// <summary>
        /// Story panels, activated one at a time in array order; _index is the position of the one
        /// currently shown.
        /// </summary>
        [SerializeField]
        private GameObject[] _array;
        private int _index;
        [SerializeField]
        string nextScene = "Game"; 
        [SerializeField] 
        private elteRo.Scene.DirectChangeScene _directChangeScene;

        /// <summary>
        /// Index into the BGM name table in Start, so it must be below that table's length of nine.
        /// </summary>
        [SerializeField]
        private int _poIndex;
        
        private Sound _sound;        
        /// <summary>
        /// Set by AnimationEnd and cleared by Update once layer 0 of _CheckAnimator has played
        /// through, at which point the tap prompt is shown.
        /// </summary>
        private bool _OnNextCheck;
        private Animator _CheckAnimator;

        /// <summary>
        /// Minimum frame count between two subtitle steps in ShowNextText; the test is a strict
        /// greater-than, so the counter must reach 6.
        /// </summary>
        const int SHOW_TEXT_TIMER = 5;
        int _iShowTextTimer;

        [SerializeField] GameObject _go_ImageTap;
        [SerializeField] GameObject _go_EngTitle;
        [SerializeField] GameObject _go_NextTitle;

        bool _bSubTitle;

        /// <summary>
        /// Serializable wrapper so that a list of GameObject lists can be set in the Inspector;
        /// entry i of each outer list belongs to panel i.
        /// </summary>
        [System.Serializable]
        public class SubTitleBase
        {
            public List<GameObject> List = new List<GameObject>();
            public SubTitleBase(List<GameObject> list)
            {
                List = list;
            }
        }
		/// <summary>
		/// Check items must carry an Image, whose alpha drives the timing; display items are the
		/// ones actually shown, matched to check items by the same position.
		/// </summary>
		[SerializeField] List<SubTitleBase> _go_subTitleCheckList = new List<SubTitleBase>();
		[SerializeField] List<SubTitleBase> _go_subTitleDispList = new List<SubTitleBase>();

		/// <summary>
		/// Position of the next subtitle to show within the current panel's lists; it is reset to 0
		/// whenever a panel is left.
		/// </summary>
		int _subTitleCheckLoc;
		int _subTitleWait = 5;
		[SerializeField] string _str_csv_filename = "CSV/postloves0";

        // Use this for initialization
        void Start()
        {
            string[] array = {
                "3_postloves1","4_postloves2","5_postloves3","3_postloves1","3_postloves1","5_postloves3","3_postloves1","5_postloves3","3_postloves1"
            };

            _sound = Sound.getInstance();
            _sound.bgm("BGM/" + array[_poIndex], 1, 1);

            var dic = BetweenScenes.getDic();

            // The stored value is unboxed as long, so it must have been stored as a long; any
            // value other than 1 turns subtitles off.
            _bSubTitle = (long)dic[BetweenScenes.SUB_TITLE] == 1 ? true : false;
            if (_bSubTitle)
            {
                if (_go_subTitleCheckList.Count == 0 || _go_subTitleDispList.Count == 0)
                    _bSubTitle = false;
            }

            if(_bSubTitle)
                SetStoryText();

            // If the first panel has subtitles, its first display item is shown at once and
            // _go_EngTitle is turned on.
            if (_bSubTitle && _go_subTitleCheckList[_index].List.Count != 0)
            {
                OnClick_TitleNext();
                _go_EngTitle.SetActive(true);
            }

            _index = 0;
            _array[_index].SetActive(true);
            AnimationEnd(_index);
        }

        // Update is called once per frame
        void Update()
        {
            if (_OnNextCheck)
            {
                // normalizedTime reaches 1.0 at the end of the current state's first full pass.
                if (_CheckAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    _go_ImageTap.SetActive(true);
                    _OnNextCheck = false;
                }
            }

            ShowNextText();
        }

        public void OnClick_next()
        {
            _sound.play("SE/ok");
            _array[_index].SetActive(false);

            if (_bSubTitle)
            {
                foreach (var go in _go_subTitleDispList[_index].List)
                    go.SetActive(false);
                // Restart subtitle progress so that the next panel begins at its first item.
                _subTitleCheckLoc = 0;
                _subTitleWait = 5;
            }

            _index++;

            // Past the last panel: stop the music, disable subtitles and request the scene change;
            // _index is stepped back so the remaining lines re-show the last panel instead of
            // indexing past the array.
            if (_index >= _array.Length)
            {
                _sound.bgmStop(0.1f);
                _bSubTitle = false;
                _directChangeScene.changeScene(nextScene);
                _index--;
            }

            if (_bSubTitle && _go_subTitleCheckList[_index].List.Count != 0)
            {
                OnClick_TitleNext();
                _go_EngTitle.SetActive(true);
            }

            _array[_index].SetActive(true);
            AnimationEnd(_index);                
        }

        public void OnClick_skip()
        {
            _sound.play("SE/ok");
            _sound.bgmStop(0.1f);
            _bSubTitle = false;
            _directChangeScene.changeScene(nextScene);
        }

        /// <summary>
        /// Shows the display item at _subTitleCheckLoc, hides the previous one and resets the
        /// timer, but does not advance the position, so ShowNextText later shows the same item
        /// again and then moves on.
        /// </summary>
        public void OnClick_TitleNext()
        {
            if (_go_subTitleCheckList[_index].List.Count > _subTitleCheckLoc)
            {
                if (_subTitleCheckLoc > 0)
                    _go_subTitleDispList[_index].List[_subTitleCheckLoc - 1].SetActive(false);
                _go_subTitleDispList[_index].List[_subTitleCheckLoc].SetActive(true);
                _iShowTextTimer = 0;
            }
        }
		
        //Animation前ボタンを隠し、Animation終了後テキストを表示する
        private void AnimationEnd(int index)
        {
            _CheckAnimator = _array[index].GetComponent<Animator>();            

            // Panels without an Animator leave the tap prompt as it was.
            if (_CheckAnimator != null)
            {
                _go_ImageTap.SetActive(false);
                _OnNextCheck = true;
            }            
        }

        private void ShowNextText()
        {
            if (_bSubTitle && _go_subTitleCheckList[_index].List.Count > _subTitleCheckLoc)
            {
                float alpha = _go_subTitleCheckList[_index].List[_subTitleCheckLoc].GetComponent<UnityEngine.UI.Image>().color.a;
                // Example: after a step the timer is 0, and it is tested before being incremented,
                // so the earliest next step comes on the seventh call, and only if the check
                // image's alpha is above 0.5 then.
                if (_iShowTextTimer > SHOW_TEXT_TIMER && alpha > 0.5f)
                {
                    if (_subTitleCheckLoc > 0)
                        _go_subTitleDispList[_index].List[_subTitleCheckLoc - 1].SetActive(false);
                    _go_subTitleDispList[_index].List[_subTitleCheckLoc].SetActive(true);
                    _subTitleCheckLoc++;
                    _iShowTextTimer = 0;
                }
                _iShowTextTimer++;
            }
        }

        void SetStoryText()
        {
            var csv = CSVReader.getCSV(_str_csv_filename);

            //言語設定を読み込む
            var dic = BetweenScenes.getDic();
            // Every language other than KR and CN, Japanese included, reads the text_en column
            // with the JP/EN font.
            string languageType = "text_en";
            string str_font_type = Shephy.Std.FONT_PATH_JP_EN;
            if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.EN) languageType = "text_en";
            else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.KR)
            {
                str_font_type = Shephy.Std.FONT_PATH_KR_CN;
                languageType = "text_kr";
            }
            else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.CN)
            {
                str_font_type = Shephy.Std.FONT_PATH_KR_CN;
                languageType = "text_cn";
            }

            if (_go_subTitleDispList.Count > 0)
            {
                foreach (var go in _go_subTitleDispList)
                {
                    foreach (var go2 in go.List)
                    {
                        var text = go2.GetComponent<UnityEngine.UI.Text>();
                        if (text != null)
                        {
                            text.font = Shephy.Std.getFontFile(str_font_type);
                            // The Text's authored content is used as the key into the CSV id
                            // column, and the first matching row replaces it; unmatched text keeps
                            // its content but still gets the new font.
                            var id = text.text;
                            foreach (var dicCsv in csv)
                            {
                                if (dicCsv["id"] == id)
                                {
                                    text.text = CSVReader.changeTextLine(dicCsv[languageType]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
