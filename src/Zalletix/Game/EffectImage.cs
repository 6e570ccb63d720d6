using UnityEngine;
using UnityEngine.UI;
using Shephy;

namespace Zalletix.Game
{
    /// <summary>
    /// Card images for an effect; fields are set in the Inspector.
    /// </summary>
    public class EffectImage : MonoBehaviour
    {
        // 太陽の恵み で使用する
        public Image image_card;
        public Image image_card2;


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
