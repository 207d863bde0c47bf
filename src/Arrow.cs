/*
 * Moves a UI element back and forth between its starting local position and the local position of
 * upRT, easing with unscaled time so it keeps moving while the game is paused.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	public RectTransform upRT;
	RectTransform rt;
	Vector3 offset=Vector3.zero;
	bool up;
	public float speed=1;
	// Use this for initialization
	void Start () {
		rt=GetComponent<RectTransform>();
		// The start position is stored as the resting point that the arrow returns to on each down
		// pass.
		offset=rt.localPosition;
		up=true;
	}

	void OnEnable() {
		// OnEnable runs before Start on the first enable, so rt is still unassigned and offset is
		// still zero; the reset is skipped then.
		if(offset!=Vector3.zero){
			rt.localPosition=offset;
		}
		up=true;
	}
	// Update is called once per frame
	void Update () {
		if(up){	
			rt.localPosition=Vector3.Lerp(rt.localPosition,upRT.localPosition,Time.unscaledDeltaTime*speed);
			// Lerp only approaches its target, so the direction flips once the y gap drops under 1
			// unit.
			if(upRT.localPosition.y-rt.localPosition.y<1){
				up=false;
			}
		}else{			
			rt.localPosition=Vector3.Lerp(rt.localPosition,offset,Time.unscaledDeltaTime*speed);
			if(rt.localPosition.y-offset.y<1){
				up=true;
			}
		}			
	}
}
