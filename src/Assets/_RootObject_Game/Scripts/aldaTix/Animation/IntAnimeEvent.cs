/*
 * Tracks the start and end of an animation clip and holds an int stored by setAnimeInt. Other code
 * polls isStart, isEnd and get through the shared interfaces.
 */
using UnityEngine;
using aldaTix.i;

namespace aldaTix.Animation
{
	public class IntAnimeEvent : MonoBehaviour , IGet<int>, IStart, IEnd, IAnimationEvent, IReStart
	{
		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private AnimationClip _animationClip;

		private bool _isStart;
		private bool _isEnd;

		// 今の数値をアニメーションイベントでセットする
		private int _nowNumber;

		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		/// <summary>
		/// setStart and setEnd have no callers here; Unity animation events can invoke methods by
		/// name, including private ones.
		/// </summary>
		private void setEnd() {
			_isEnd = true;
		}

		private void setStart() {
			_isStart = true;
			_isEnd = false;
		}

		public bool isStart ()
		{
			return _isStart;
		}

		public bool isEnd ()
		{
			return _isEnd;
		}

		public void reStart ()
		{
			_isStart = false;
			_isEnd = false;
		}

		public void playInspector() {
			// A zero transition time, layer 0 and normalized time 0 restart the clip from its
			// first frame at once.
			_animator.CrossFade (_animationClip.name, 0.0f, 0, 0);
		}

		public int get ()
		{
			return _nowNumber;
		}

		public void setAnimeInt (int t)
		{
			_nowNumber = t;
		}
		

	}

}
