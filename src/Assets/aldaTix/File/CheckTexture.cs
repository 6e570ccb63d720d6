/*
 * Loads an image file from under the application's persistent data folder into a Texture2D. get
 * joins the root path with the stored relative path and passes the result to getTexture. If
 * loading fails, it logs the path and, when a dialog object is set, shows an error dialog whose
 * first button loads the Logo scene. Callers receive null on any failure.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using aldaTix.i;

using System; // IO
using System.IO; // file
using System.Text; // TF-8


namespace aldaTix.File{
	public class CheckTexture : MonoBehaviour, IGet<Texture2D> {
		//-----SerializeField-----
		[SerializeField] private Canvas _canvas;
		[SerializeField] private GameObject _iDialog;
		//------------------------
		
		private string _filePass = string.Empty;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		public CheckTexture(string filePass){
			_filePass = filePass;
		}
		
		public Texture2D get(){
			
			string pass = FileGlobal.getRootPass() + _filePass;
			Texture2D tex = getTexture(pass);
			if(tex == null){
				Debug.LogError("NoTexture "+pass+" "+this.GetType().FullName);
				if(_iDialog == null){
					return tex;
				}
				
				IDialog2 iDi = _iDialog.GetComponent<IDialog2>().show(_canvas);
				iDi.setContent(0,"Error");
				iDi.setContent(1,"ファイルが壊れています\nタイトルに戻ります\nFile is broken. Return to Title.");
				iDi.setClickEvent(0, ()=>{SceneManager.LoadScene("Logo");});
			}
			
			return tex;
		}
		
		// テクスチャを取得する
		private Texture2D getTexture(string checkFilePass){
			byte[] buf = null;
			if(!System.IO.File.Exists(checkFilePass)){
				return null;
			}
			using(FileStream fs = System.IO.File.OpenRead(checkFilePass)){
				if(fs.CanRead){
					buf = new byte[fs.Length];
					fs.Read(buf,0,buf.Length);
				}else{
					return null;
				}
			}
			
			// LoadImage resizes the texture to match the decoded PNG or JPG data, so the initial
			// 0x0 size has no effect. It returns false for data it cannot decode.
			Texture2D theTexture = new Texture2D(0, 0);
			if(!theTexture.LoadImage(buf)){
				return null;
			}
			return theTexture;
		}
	}
}
