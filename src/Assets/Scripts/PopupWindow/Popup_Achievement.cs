/*
 * Shows a short-lived achievement banner. StartShowWindow activates it and slides it to local y
 * 300 in 0.3 s. iTween then calls EndFadein, which waits 2 s and slides it to y 500 in 0.5 s;
 * EndFadeout hides it at the end. While the banner is shown, Update keeps it as the last sibling
 * so it draws above its siblings, and hides it if its canvas has been destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalletix.PopupWindow
{
	public class Popup_Achievement : MonoBehaviour
	{
		[SerializeField]
		private Canvas _canvas;

		[SerializeField]
		private Text _text_achievement;

		[SerializeField]
		private Image _image_icon;

		private GameObject _popupObject;
		private bool		_bIsShowWindow;

		void Start()
		{
			// Last sibling renders on top among UI siblings.
			gameObject.transform.SetAsLastSibling();
		}

		void Update()
		{
			if(_bIsShowWindow)
			{
				if(_canvas == null)
				{
					EndShowWindow();
				}

				gameObject.transform.SetAsLastSibling();
			}
		}

		public void EndShowWindow()
		{
			_bIsShowWindow = false;
			gameObject.SetActive( false );
		}

		//表示開始
		public void StartShowWindow()
		{
			_bIsShowWindow = true;
			gameObject.SetActive( true );

			SetFadeinMove();
		}

		/// <summary>
		/// The oncomplete strings must match the method names EndFadein and EndFadeout, because
		/// iTween calls them by name on this GameObject.
		/// </summary>
		private void SetFadeinMove()
		{
			//座標を移動
			iTween.MoveTo(
				gameObject, 
				iTween.Hash(
					"y",300, 
					"easeType",iTween.EaseType.linear ,
					"loopType" ,iTween.LoopType.none,
					"oncomplete","EndFadein", 
					"oncompletetarget",gameObject,
					"time",0.3f,
					"isLocal",true
				)
			);
		}

		private void SetFadeoutMove()
		{
			//座標を移動
			iTween.MoveTo(
				gameObject, 
				iTween.Hash(
					"y",500, 
					"easeType",iTween.EaseType.linear ,
					"loopType" ,iTween.LoopType.none,
					"oncomplete","EndFadeout", 
					"oncompletetarget",gameObject,
					"delay", 2.0f,
					"time",0.5f,
					"isLocal",true
				)
			);
		}

		public void EndFadein()
		{
			SetFadeoutMove();
		}

		public void EndFadeout()
		{
			EndShowWindow();
		}

		public bool IsShowWindow()
		{
			return _bIsShowWindow;
		}

		public void SetIcon( Sprite spriteIcon )
		{
			// A null sprite leaves the current icon in place.
			if( spriteIcon == null )
			{
				return;
			}
			_image_icon.sprite	=	spriteIcon;
		}

		public void SetText( string strText )
		{
			_text_achievement.text = strText;
		}

		public Canvas GetCanvas()
		{
			return _canvas;
		}

		/// <summary>
		/// Reparents without keeping the world position, so the local y values used by the tweens
		/// are relative to the canvas.
		/// </summary>
		public void SetCanvas( Canvas canvas )
		{
			_canvas = canvas;
			this.transform.SetParent(_canvas.transform,false);
		}
	}
}
