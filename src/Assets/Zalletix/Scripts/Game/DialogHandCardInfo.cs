/*
 * Closes the hand card info dialog. When the navigation count is 2, it first hides the long-tap
 * object, calls checkEtcClickCancel on the selector and shows the navigation object.
 */
using elteRo.Scene;
using aldaTix.Sound;
using aldaTix.Std;
using UnityEngine;
using UnityEngine.UI;

namespace Zalletix.Game
{
    public class DialogHandCardInfo : MonoBehaviour
    {
        [SerializeField]
        MakeISelector _makeISelector;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnClick_close()
        {
            if(GameController._navigationCount == 2)
            {
                GameController._goLongTap.SetActive(false);

                _makeISelector.checkEtcClickCancel();

                GameController._goNavigation.SetActive(true);
            }

            gameObject.SetActive(false);
        }
    }
}
