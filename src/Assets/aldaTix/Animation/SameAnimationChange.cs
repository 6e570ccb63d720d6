/*
 * Plays two animation clips back to back on one Animator. update() starts the first clip and arms
 * the component. Update then polls the Animator's IAnimationEvent until it reports both start and
 * end, switches to the second clip and disarms.
 */
using UnityEngine;

using aldaTix.i;

namespace aldaTix.Animation{
	public class SameAnimationChange : MonoBehaviour , IUpdate{
		//-----SerializeField-----
		[SerializeField] private Animator _animator;
		[SerializeField] private AnimationClip animationClip1;
		[SerializeField] private AnimationClip animationClip2;
		//------------------------
		
		private bool _startUpdate = false;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(!_startUpdate){
				return;
			}
			if(_animator.GetComponent<IAnimationEvent>().isStart() && _animator.GetComponent<IAnimationEvent>().isEnd()){
				_animator.GetComponent<IAnimationEvent>().reStart();
				// CrossFade takes a state name, so the Animator state must be named like the clip.
				// Zero duration and zero offset make it an instant cut to the start of the clip.
				_animator.CrossFade(animationClip2.name,0.0f,0,0.0f);
				_startUpdate = false;
			}
		}
		
		public void update(){
			_startUpdate = true;
			_animator.GetComponent<IAnimationEvent>().reStart();
			_animator.CrossFade(animationClip1.name,0.0f,0,0.0f);
		}
	}
}
