using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MyTPS;
using MyTPS.MainMenu;

public class FinalPanel : MonoBehaviour, IPointerClickHandler
{
	public Text text;
	/// <summary>
	/// Touch is the first click, which shows the full text, and touch2 is the second click, which
	/// closes the panel.
	/// </summary>
	bool touch,touch2;
	string text1="    But it's only begining. Open for youself this city with different jobs, secrets and people. Maybe story of the game is ended, but not your.\n\n Thank You for plaing, wait for updates,\nsee you soon.";
	void OnEnable()
	{
		StartCoroutine(Wait(true));
		StartCoroutine("AnimateText");
	}

	/// <summary>
	/// Clicks are ignored for 0.3 s after each stage so a single tap cannot skip both. Realtime, as
	/// the typing, so the panel still closes if timeScale is 0.
	/// </summary>
	IEnumerator Wait(bool value){
		yield return new WaitForSecondsRealtime(0.3f);
		if(value){
			touch=true;
		}else{
			touch2=true;
		}
	}

    public void OnPointerClick(PointerEventData eventData)
	{
		if(touch){
			touch=false;
			StartCoroutine(Wait(false));
			StopCoroutine("AnimateText");
			text.text=text1;
		}
		if(touch2){
			MyTPS.Progress.inst.finalTrig=true;
			transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Realtime wait keeps typing going if timeScale is 0.
	/// </summary>
	IEnumerator AnimateText(){	
		int i=0;
		text.text=string.Empty;
		while(i<text1.Length){
			text.text+=text1[i++];
			yield return new WaitForSecondsRealtime(0.02f);
		}
	}

}
