/*
 * Eases a value from beginPos to endPos over totalTime seconds, timed from the last reStart; a
 * _startTime of 0 means stopped.
 */
using UnityEngine;
using aldaTix.i;

namespace aldaTix.Animation
{
	public class MSmoothStep : MonoBehaviour , IReStart
	{
		public float beginPos;
		public float endPos;
		public float totalTime;

		private float _startTime;

		public MSmoothStep ()
		{
		}
		//	ある秒数が経ち合計量進んでいたらend値を返す
		public float getDistance() {
			// Before reStart or after stop, t stays 0 and beginPos is returned. SmoothStep clamps
			// t: with begin 0, end 10 and total 2, it gives 5 after one second and 10 from two
			// seconds on.
			float time = 0;
			if (_startTime != 0f) {
				time = (Time.time - _startTime) / totalTime;
			}
			return Mathf.SmoothStep(this.beginPos , this.endPos , time);
		}

		// Use this for initialization
		void Start ()
		{
		}

		// Update is called once per frame
		void Update ()
		{
		}

		public void reStart ()
		{
			_startTime = Time.time;
		}

		public bool isStart() {
			if (_startTime == 0f) {
				return false;
			}
			return true;
		}

		public bool isEnd ()
		{
			float time = (Time.time - _startTime) / totalTime;
			if (time >= 1f) {
				return true;
			}
			return false;
		}

		public void stop ()
		{
			_startTime = 0f;
		}
	}
}
