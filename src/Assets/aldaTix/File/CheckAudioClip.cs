/*
 * Declares an empty class whose constructor takes no arguments and does nothing.
 */
using UnityEngine;

using aldaTix.i;
using System.IO;

namespace aldaTix.File{
	public class CheckAudioClip  {

		public CheckAudioClip(){
		}
	}
}
