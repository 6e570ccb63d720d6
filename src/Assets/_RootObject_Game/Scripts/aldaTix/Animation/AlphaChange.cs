/*
 * Pulses a CanvasGroup: alpha steps from maxAlpha down to minAlpha and back up by 0.1 every
 * changeTime seconds, repeating indefinitely.
 */
using UnityEngine;
using System.Collections;

namespace aldaTix.Animation
{
	public class AlphaChange : MonoBehaviour
	{
		[SerializeField]
		private CanvasGroup _canvasGroup;

		[SerializeField]
		private float minAlpha;

		[SerializeField]
		private float changeTime = 0.1f;

		[SerializeField]
		private float maxAlpha = 1.0f;

		private bool _canUpdate = true;

		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
			if(_canUpdate)
			{
				StartCoroutine (this.changeAlpha ());
			}
		}

		public void OnEnable ()
		{
		}

		IEnumerator changeAlpha ()
		{
			// Cleared on entry so that Update does not start a second coroutine until this cycle
			// ends.
			_canUpdate = false;

			float alpha = maxAlpha;
			while(alpha > minAlpha)
			{
				yield return new WaitForSeconds (changeTime);
				alpha -= 0.1f;
				_canvasGroup.alpha = alpha;
			}
			// Reset without writing. The last value written can pass the bound by up to 0.1; for
			// example, from 1.0 with minAlpha 0.25 it stops near 0.2.
			alpha = minAlpha;
			while(alpha < maxAlpha)
			{
				yield return new WaitForSeconds (changeTime);
				alpha += 0.1f;
				_canvasGroup.alpha = alpha;
			}
			_canUpdate = true;

		}
	}
}
