/*
 * Shows one language's set of GameObjects and hides the other three. The language comes from
 * BetweenScenes each time the object is enabled, or from the value passed in when one is given.
 */
using UnityEngine;
using Zalletix.Data;

//マルチ
namespace Zalletix.Setting
{
    public class ChangeLanguage : MonoBehaviour
    {
        [SerializeField] GameObject[] Jp;
        [SerializeField] GameObject[] En;
        [SerializeField] GameObject[] Kr;
        [SerializeField] GameObject[] Cn;

        // Use this for initialization
        void Start()
        {
            
        }
        /// <summary>
        /// Runs on every enable, so reactivating the object reapplies the stored language.
        /// </summary>
        void OnEnable()
        {
            changeLanguage();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 4ヶ国語対応
        /// </summary>
        public bool changeLanguage(long set = -1)
        {
            // A value of -1 means none was given; the setting is then read from BetweenScenes and
            // must be stored as a long.
            if(set == -1)
            {
                var dic = BetweenScenes.getDic();
                set = (long)dic[BetweenScenes.LANGUAGE];
            }
            //英語設定
            if (set == (int)LANGUAGE.EN)
            {
                // Each branch sets all four arrays in the order Jp, En, Kr, Cn, so an object
                // listed in two arrays ends with the state from the later loop. Only this branch
                // returns true, so the result tells the caller whether English is active.
                foreach(var i in Jp)
                {
                    i.SetActive(false);
                }
                foreach(var i in En)
                {
                    i.SetActive(true);
                }
                foreach (var i in Kr)
                {
                    i.SetActive(false);
                }
                foreach (var i in Cn)
                {
                    i.SetActive(false);
                }
                return true;
            }


            //日本語設定
            else if (set == (int)LANGUAGE.JP)
            {
                foreach (var i in Jp)
                {
                    i.SetActive(true);
                }
                foreach (var i in En)
                {
                    i.SetActive(false);
                }
                foreach (var i in Kr)
                {
                    i.SetActive(false);
                }
                foreach (var i in Cn)
                {
                    i.SetActive(false);
                }
                return false;
            }
            else if (set == (int)LANGUAGE.KR)
            {
                foreach (var i in Jp)
                {
                    i.SetActive(false);
                }
                foreach (var i in En)
                {
                    i.SetActive(false);
                }
                foreach (var i in Kr)
                {
                    i.SetActive(true);
                }
                foreach (var i in Cn)
                {
                    i.SetActive(false);
                }
                return false;
            }
            else
            {
                // Any value that is not EN, JP or KR ends up here and shows the Chinese set.
                foreach (var i in Jp)
                {
                    i.SetActive(false);
                }
                foreach (var i in En)
                {
                    i.SetActive(false);
                }
                foreach (var i in Kr)
                {
                    i.SetActive(false);
                }
                foreach (var i in Cn)
                {
                    i.SetActive(true);
                }
                return false;
            }
        }
    }
}
