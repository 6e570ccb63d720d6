/*
 * "@img name=T image=P" loads texture P from Resources and cross-fades it into the ADVImage paired
 * with T, and "@img name=T clear=ok" fades that slot out. _imageNameS and _ADVImage are matched by
 * index. The command ends when its fade finishes, or at once when the texture is missing or T is
 * unknown; both cases are logged.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

namespace elteRo.AdvSystem {
	public class CommandImg : MonoBehaviour, ICommand, ICommandMaker {//@img name=target image=test.jpg

		[SerializeField] ADVImage[] _ADVImage;
		[SerializeField] string[] _imageNameS;

		private bool _isEnd = false;
		private bool _isClear = false;

		private string _filePass = string.Empty;
		private string _targetName = string.Empty;

		void Start () {
		}

		void Update () {
		
		}

		void ICommand.doCommand() {

			if (!_isClear) {
				StartCoroutine (setImage());
			}
			if (_isClear) {
				StartCoroutine (clearImage());
			}
		}

		bool ICommand.isEnd () {
			return _isEnd;
		}

		void ICommand.DestroyCommand () {
			Destroy (this);
		}

		bool ICommandMaker.isCommand(string str) {
			Regex r = new Regex("@img name=.+ image=.+");
			Match m = r.Match(str);

			Regex r2 = new Regex("@img name=.+ clear=ok");
			Match m2 = r2.Match(str);

			return m.Success || m2.Success ? true : false;
		}

		ICommand ICommandMaker.getCommand (string str, GameObject go) {

			CommandImg me = go.AddComponent<CommandImg>();
			me._ADVImage = _ADVImage;
			me._imageNameS = _imageNameS;

			// Whitespace ends each value, so names and paths cannot contain spaces; "@img
			// name=left image=chara/a" gives "left" and "chara/a".
			Regex r = new Regex ("name=(?<name>[^\\s]+)");
			Match m = r.Match (str);

			me._targetName = m.Groups ["name"].Value;

			// "clear=ok" anywhere in the line selects clear mode even if an image is also given.
			me._isClear = str.IndexOf ("clear=ok") >= 0 ? true : false;
			if (!me._isClear) {
				
				Regex r2 = new Regex ("image=(?<image>[^\\s]+)");
				Match m2 = r2.Match (str);

				me._filePass = m2.Groups ["image"].Value;
			}

			return me;
		}

		private IEnumerator setImage() {
		
			Texture2D tex = Resources.Load<Texture2D> (_filePass);

			if (tex == null) {
				Debug.LogError ("@img error " + _filePass);
				_isEnd = true;
				yield break;
			}

			// The sprite covers the whole texture, with its pivot at the bottom-left corner.
			Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width,tex.height), Vector2.zero);

			ADVImage image = getADVImage();
			if (image != null) {
				yield return StartCoroutine(image.changeImage(sprite));
			}

			_isEnd = true;
		}

		private IEnumerator clearImage() {

			ADVImage image = getADVImage();
			if (image != null) {
				yield return StartCoroutine(image.clearImage());
			}

			_isEnd = true;
		}

		private ADVImage getADVImage() {

			// The first matching name wins, and _ADVImage needs at least as many entries as
			// _imageNameS.
			for (int i = 0; i < _imageNameS.Length; i++) {
				if (_imageNameS [i] != _targetName) {
					continue;
				}
				return _ADVImage [i];
			}
			Debug.LogError ("@img エラー　" + _targetName);
			return null;
		}
	}
}
