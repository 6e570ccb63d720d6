using UnityEngine;
using UnityEngine.UI;
using Shephy;

//マルチ
namespace Zalletix.SelectEventCard
{
    /// <summary>
    /// One selectable card in the picker. cardID is set by EventCardScrollView when it creates the
    /// toggle.
    /// </summary>
    public class ToggleEventCard : MonoBehaviour
    {
        //メンバ変数達
        public Toggle _toggle_selected;
        public Image _image_card;
        [HideInInspector] public int cardID;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
