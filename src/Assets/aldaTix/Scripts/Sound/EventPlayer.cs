/*
 * Each call to update() plays one effect through the shared Sound object: the assigned clip if it
 * is set, otherwise the value returned by the linked drag-and-drop component's getResources.
 */
using UnityEngine;
using aldaTix.i;

namespace aldaTix.Sound{
	public class EventPlayer : MonoBehaviour,IUpdate {

		[SerializeField]
		private AudioClip _aClip;
		[SerializeField]
		private aldaTix.File.DragAndDropFilePass _DandDFilePass;


		private Sound _sound;
			
		public void Awake () {
			_sound = Sound.getInstance ();
		}

		// Use this for initialization
		void Start () {
			
		}

		// Update is called once per frame
		void Update () {
			
		}


		/// <summary>
		/// Unity does not call this lower-case method on its own, so a sound plays only when a
		/// caller invokes it.
		/// </summary>
		public void update(){
			if (_aClip != null) {
				_sound.play (_aClip);
			}

			if (_aClip == null) {
				_sound.play (_DandDFilePass.getResources ());
			}
		}
	}

}
