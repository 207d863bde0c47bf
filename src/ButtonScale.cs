/*
 * Makes a UI element pulse in scale between 1 and about 1.15, and sweeps an optional spark
 * diagonally from (-point,-point) to (point,point). After each sweep the spark waits two seconds,
 * then jumps back to the start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;

public class ButtonScale : MonoBehaviour {
	RectTransform rt;
	bool down;
	public RectTransform spark;
	public float speedScale;
	public float speedSpark;
	public float point=50;
	Vector3 loc=new Vector3(1,1,0);
	bool init=false;
	float t=0;
	// Use this for initialization
	void Start () {
		rt=GetComponent<RectTransform>();
		if(spark){
			spark.localPosition=new Vector3(-point, -point, 0);
		}
		down=false;
		init=false;	
		// Update does nothing until the end of the first frame.
		StartCoroutine(Wait());
	}
	
	// Update is called once per frame
	void Update () {
		if(!init)
			return;

		float time=Time.unscaledDeltaTime;
		// Each step is capped at 0.017 s, so a long frame (for example after unpausing) cannot
		// push the scale far past 1.15 or the spark far past point.
		if(time>0.017f)
			time=0.017f;

		if(rt.localScale.x<1){
			down=false;
		}
		if(rt.localScale.x>1.15){
			down=true;
		}
		if(!down){
			rt.localScale+=Vector3.one*time*speedScale;
		}else{
			rt.localScale-=Vector3.one*time*speedScale;
		}

		if(spark){
			if(spark.localPosition.x<point){
				spark.localPosition+=loc*time*speedSpark;
			}else{
				if(t<2){
					// The pause uses the uncapped delta, so it lasts two real seconds.
					t+=Time.unscaledDeltaTime;
				}else{
					t=0;
					spark.localPosition=new Vector3(-point, -point, 0);
				}
			}
		}
	}

	IEnumerator Wait(){
		yield return new WaitForEndOfFrame();
		init=true;
	}
}
