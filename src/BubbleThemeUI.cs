/*
 * Shows the panel by activating it and tweening it in, and closes it by tweening it out and then
 * deactivating the tweener's object.
 */
using UnityEngine;
using Studio;
using Google2u;
using UnityEngine.UI;
using UnityEngine.Events;

public class BubbleThemeUI : MonoBehaviour {


	public PlaneTweener myTweener;

	public void Show(){
		gameObject.SetActive (true);
		myTweener.Show (null);
	}

    public void Close(){

        myTweener.Close(()=>{myTweener.gameObject.SetActive (false);});
       
	}


}
