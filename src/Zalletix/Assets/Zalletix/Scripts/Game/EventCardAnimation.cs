using UnityEngine;

/// <summary>
/// 進化カード使用時の画像アニメーションを制御.
/// </summary>
namespace Zalletix.Game {
	/// <summary>
	/// Lowers SelectCard's slide flag once the slide animation has finished.
	/// </summary>
	public class EventCardAnimation : MonoBehaviour {
		[SerializeField] private SelectCard selectcard;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			
		}

		//スライドアニメーション終了
		public void EndAnimation() {
			selectcard._bSlideOn = false;
		}
	}
}
