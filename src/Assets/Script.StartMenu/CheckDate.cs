/*
 * Resets the daily game counter once per calendar day. On Awake, if today's date is later than the
 * saved last date, the count returns to its initial value and today is saved as the new last date.
 * Dates are written with ToString and read with DateTime.Parse.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Zalletix.Data;
namespace Zalletix.StartMenu
{
    public class CheckDate : MonoBehaviour {
	
	    void Awake(){
		    Dictionary<string,object> saveData = SaveData.getDic();
		    DateTime now = DateTime.Now.Date;
		    if(now > DateTime.Parse(saveData[SaveData.ONEDAY_LAST_DATE].ToString())){
			    saveData[SaveData.ONEDAY_GAME_COUNT] = (long)SaveData.ONEDAY_GAME_COUNT_INIT;
			    saveData[SaveData.ONEDAY_LAST_DATE] = now.ToString();
			    SaveData.setDic(saveData);
		    }
	    }
	
	    // Update is called once per frame
	    void Update () {
	
	    }
    }
}
