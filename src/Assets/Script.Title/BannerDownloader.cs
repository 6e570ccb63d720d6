/*
 * Downloads a title banner image through the access component and shows it as the banner sprite.
 * Callers run getBanner as a coroutine, then poll readImage. readImage becomes true only after the
 * bytes decode; a missing entry or a failed decode leaves the banner and the flag unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Zalletix.Title
{
    public class BannerDownloader : MonoBehaviour {

	    #region インスペクター

	    [SerializeField]
	    private elteRo.Web.AccessFile _accessFile = null;
	    [SerializeField]
	    private Image _image_banner = null;

	    #endregion

	    private bool _readImage;
	
	    // Use this for initialization
	    void Start () {
	
	    }
	
	    // Update is called once per frame
	    void Update () {
	
	    }

	    public IEnumerator getBanner(){
		    yield return _accessFile.access("titlebanner.png",null);
		    Dictionary<string,object> dic = _accessFile.getReturnData();
		    if(dic == null || !dic.ContainsKey("titlebanner.png")){
			    yield break;
			    }

		    // LoadImage resizes the 0×0 texture to the decoded image, so the sprite rect covers
		    // its full width and height.
		    Texture2D tex = new Texture2D(0, 0);
		    if(!tex.LoadImage ((byte[])dic["titlebanner.png"]))yield break;
		    _image_banner.sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.zero);
		    _readImage = true;
	    }

	    public bool readImage(){
		    return _readImage;
	    }
    }
}
