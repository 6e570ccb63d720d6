/*
 * Plays a two-stage animation when MFInput's static state reports a left or right swipe. Each
 * Update first tries to start stage one for a new swipe. Once the Animator's IAnimationEvent
 * reports both start and end, the matching second clip plays. When that clip also reports both,
 * the component resets and calls IUpdate.update on the optional end object. Swipes that arrive
 * while a sequence runs are ignored.
 */
using UnityEngine;

using aldaTix.i;
using aldaTix.input;

namespace aldaTix.Animation{
	public class SwipeAnimation : MonoBehaviour {
		//-----SerializeField-----
		[SerializeField] private Animator _animator;
		[SerializeField] private AnimationClip leftClip1;
		[SerializeField] private AnimationClip leftClip2;
		[SerializeField] private AnimationClip rightClip1;
		[SerializeField] private AnimationClip rightClip2;
		/// <summary>
		/// Optional. Its IReStart is called on every swipe accepted while idle, including up and
		/// down swipes that start no clip.
		/// </summary>
		[SerializeField] private GameObject _IReStart;
		[SerializeField] private GameObject _IUpdate_end;
		//------------------------

		private MFInput.DirectionType beforeDirection;
		private bool _startAnimation = false; // 開始しているか
		private bool _secondAnimation = false; // 二回目か
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			
			StartAnimation();
			
			// 開始前なら終了
			if(!_startAnimation){return;}
			
			// 二回目ではなく開始/終了のどちらも完成なら次のアニメーション
			if(!_secondAnimation && _animator.GetComponent<IAnimationEvent>().isStart() && _animator.GetComponent<IAnimationEvent>().isEnd()){
				_animator.GetComponent<IAnimationEvent>().reStart();
				// 次のアニメーション開始
				if(beforeDirection == MFInput.DirectionType.Left){
					_animator.CrossFade(leftClip2.name,0.0f,0,0.0f);
				}
				if(beforeDirection == MFInput.DirectionType.Right){
					_animator.CrossFade(rightClip2.name,0.0f,0,0.0f);
				}

				_secondAnimation = true;
			}
			// 二回目であって開始/終了のどちらも完成なら最初の状態に戻す
			if(_secondAnimation && _animator.GetComponent<IAnimationEvent>().isStart() && _animator.GetComponent<IAnimationEvent>().isEnd()){
				// Both flags are cleared together, so the next swipe can start a fresh sequence.
				_startAnimation = _secondAnimation = false;
				
				if(_IUpdate_end != null){
					_IUpdate_end.GetComponent<IUpdate>().update();
				}
			}
		}
		
		/// Swipeが行われた時に次のアニメーションをスタートさせる
		private void StartAnimation(){
			// Only Swipe counts; Tap and Flick results from MFInput never start the sequence.
			if(MFInput.nowType != MFInput.InputType.Swipe){return;}
			if(_startAnimation){return;}
			
			if(MFInput.nowDirection == MFInput.DirectionType.Right){
				_animator.GetComponent<IAnimationEvent>().reStart();
				_animator.CrossFade(rightClip1.name,0.0f,0,0.0f);
				_startAnimation = true;
				beforeDirection = MFInput.DirectionType.Right;
			}
			if(MFInput.nowDirection == MFInput.DirectionType.Left){
				_animator.GetComponent<IAnimationEvent>().reStart();
				_animator.CrossFade(leftClip1.name,0.0f,0,0.0f);
				_startAnimation = true;
				beforeDirection = MFInput.DirectionType.Left;
			}
			if(_IReStart != null){
				_IReStart.GetComponent<IReStart>().reStart();
			}
		}
	}
}
