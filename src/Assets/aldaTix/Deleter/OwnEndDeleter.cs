using UnityEngine;

using aldaTix.i;

namespace aldaTix.Deleter{
	/// <summary>
	/// Destroys its own GameObject one second after the IEnd on the same object reports finished.
	/// </summary>
	public class OwnEndDeleter : MonoBehaviour {
		// インスペクターのもの
		// 自分自身を消去する
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			// 終わるなら
			if(GetComponent<IEnd>().isEnd()){
				// 1秒遅らせて消去
				Destroy(gameObject,1.0f);
			}
		}
	}
}
