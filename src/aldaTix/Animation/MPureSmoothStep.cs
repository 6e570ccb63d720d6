/*
 * Plain-object form of the eased movement from beginPos to endPos over totalTime seconds.
 */
using UnityEngine;
using aldaTix.i;


namespace aldaTix.Animation
{
	// MonoBehaviour継承していないものはc#も独自に呼び出してReStartする必要あり
	public class MPureSmoothStep : IReStart
	{

		public float beginPos;
		public float endPos;
		public float totalTime;

		private float _startTime;

		public MPureSmoothStep ()
		{
		}

		public float getDistance() {
			// There is no stopped state: before reStart, _startTime is 0, so progress counts from
			// game start.
			float time = (Time.time - _startTime) / totalTime;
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

	}
}
