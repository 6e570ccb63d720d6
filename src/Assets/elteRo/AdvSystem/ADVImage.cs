/*
 * Fades an image through a CanvasGroup in 0.1 alpha steps every 0.02 seconds, about ten steps each
 * way. changeImage fades out first only when the image is visible, swaps the sprite, then fades
 * in. clearImage fades out and removes the sprite. Awake starts the image hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace elteRo.AdvSystem {
	public class ADVImage : MonoBehaviour {

		[SerializeField] Image _image;
		[SerializeField] CanvasGroup _canvasGroup;

		private float changeTime = 0.02f;

		void Awake () {
			_canvasGroup.alpha = 0;
		}

		void Start () {
			
		}

		void Update () {
		}

		public IEnumerator clearImage() {

			float alpha = 1;
			while (alpha > 0) {

				yield return new WaitForSeconds (changeTime);
				alpha -= 0.1f;
				_canvasGroup.alpha = alpha;
			}
			_image.sprite = null;
			// Float steps can end slightly below zero, so alpha is set to exactly 0.
			_canvasGroup.alpha = 0;
		}

		public IEnumerator changeImage(Sprite sprite) {

			float alpha = 1;

			if (_canvasGroup.alpha > 0) {
				while (alpha > 0) {

					yield return new WaitForSeconds (changeTime);
					alpha -= 0.1f;
					_canvasGroup.alpha = alpha;
				}
			}

			_image.sprite = sprite;

			alpha = 0;
			while (alpha < 1) {
				yield return new WaitForSeconds (changeTime);
				alpha += 0.1f;
				_canvasGroup.alpha = alpha;
			}
		}
	}
}
