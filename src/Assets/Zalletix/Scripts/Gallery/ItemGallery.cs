using UnityEngine;
using UnityEngine.UI;
using Zalletix.Game;

namespace Zalletix.Gallery
{
    public class ItemGallery : MonoBehaviour
    {
        public Image _image_card;//画像表示

        [HideInInspector]
        public bool canClick;

        [SerializeField]
        Gallery _gallery;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Passes the click to the gallery, which ignores it unless canClick is set.
        /// </summary>
        public void OnClick()
        {
            _gallery.setItem(this);
        }

    }
}
