/*
 * Rules screen: each frame it fades the scroll arrows according to the ScrollRect's vertical
 * position, and its click handler returns to the scene recorded in BetweenScenes under
 * PREVIOUS_SCENE.
 */
using UnityEngine;
using aldaTix.Sound;

namespace Zalletix.Rule
{
    public class Rule : MonoBehaviour
    {
        [SerializeField] elteRo.Scene.DirectChangeScene _directChangeScene;

        [SerializeField] UnityEngine.UI.ScrollRect _scrollRect;
        [SerializeField] UnityEngine.UI.Image _image_up;
        [SerializeField] UnityEngine.UI.Image _image_down;

        //戻るシーンと戻った後のルール説明ページのために必要
        public enum SceneNo
        {
            Title = 0,	//タイトル
            Menu,		//スタートメニュー
        }
        /// <summary>
        /// Indexed by SceneNo values, so the order here must match the enum's order.
        /// </summary>
        string[] _backSceneName = { "Title", "Menu" };

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            SetScrollArrow();
        }

        private void SetScrollArrow()
        {
            // verticalNormalizedPosition is 0 at the bottom and 1 at the top: near the bottom only
            // the up arrow shows, near the top only the down arrow shows, and both show in
            // between.
            if (_scrollRect.verticalNormalizedPosition < 0.05f)
            {
                _image_up.color = new Color(1, 1, 1, 1);
                _image_down.color = new Color(1, 1, 1, 0);
            }
            else if (_scrollRect.verticalNormalizedPosition > 0.95f)
            {
                _image_up.color = new Color(1, 1, 1, 0);
                _image_down.color = new Color(1, 1, 1, 1);
            }
            else
            {
                _image_up.color = new Color(1, 1, 1, 1);
                _image_down.color = new Color(1, 1, 1, 1);
            }
        }

        public void OnClick()
        {
            Sound sound = Sound.getInstance();
            sound.play("SE/ng");

            var dic = Zalletix.Data.BetweenScenes.getDic();
            long num = (long)dic[Zalletix.Data.BetweenScenes.PREVIOUS_SCENE];
            // Out-of-range values fall back to Title; for example, with two SceneNo members, both
            // 2 and -1 map to index 0.
            if (num >= System.Enum.GetValues(typeof(SceneNo)).Length || num < 0) num = (int)SceneNo.Title;

            _directChangeScene.changeScene(_backSceneName[num]);
        }
    }
}
