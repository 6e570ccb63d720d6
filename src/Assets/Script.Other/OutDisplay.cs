/*
 * Routes one click to whichever open panel comes first in a fixed order: the hand-card info
 * dialog, then the selector, then the game controller. Only the first panel found active in the
 * hierarchy is cancelled. LateUpdate moves this object to the last sibling every frame, so it
 * draws above its siblings.
 */
using UnityEngine;

namespace Zalletix.Setting
{
    public class OutDisplay : MonoBehaviour {

	    #region インスペクター

	    [SerializeField]
	    private GameObject _go_checkActive_mi = null;
	    [SerializeField]
	    private GameObject _go_checkActive_gc = null;
	    [SerializeField]
	    private GameObject _go_checkActive_hi = null;
        [SerializeField]
	    private Game.MakeISelector _sp_mi = null;
	    [SerializeField]
	    private Game.GameController _sp_gc = null;
	    [SerializeField]
	    private Game.DialogHandCardInfo _sp_hi = null;
	    [SerializeField]
	    private Game.EffectManager _sp_em = null;

        #endregion
	
	    void Start(){
	
	    }
	
	    void Update(){
	
	    }

	    public void OnClick(){
		    if(_go_checkActive_hi != null && _go_checkActive_hi.activeInHierarchy){
			    _sp_hi.OnClick_close();
		    }else if(_go_checkActive_mi != null && _go_checkActive_mi.activeInHierarchy){
			    _sp_mi.checkEtcClickCancel();
		    }else if(_go_checkActive_gc != null && _go_checkActive_gc.activeInHierarchy){
			    // The game-controller branch cancels the hand-card animation and the effect
			    // manager's move-card choice together.
			    _sp_gc.CancelHandCardAnime();
			    _sp_em.OnClickEffectSheepMoveCardCancel();
		    }
	    }

	    void LateUpdate(){
		    transform.SetAsLastSibling();
	    }
    }
}
