/*
 * Stores a relative file path through set. Each getter call returns a new CheckTexture built from
 * the path stored at that moment, so set must be called first.
 */
using UnityEngine;

using aldaTix.i;

namespace aldaTix.File{
	public class GetterITexture : ITexture<string>,ISet<string> {
		//-----SerializeField-----
		//------------------------
		
		private string tempFilePass = string.Empty;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		
		public IGet<Texture2D> getter(){
			return new CheckTexture(tempFilePass);
		}
		
		public void set(string t){
			tempFilePass = t;
		}
	}
}
