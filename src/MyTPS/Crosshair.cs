/*
 * Sizes the crosshair from a shared spread value. Each frame it clamps the value, eases the
 * displayed size toward it, then decays the shared value toward defaultSpread, so spread added
 * elsewhere fades away.
 */
using UnityEngine;

namespace MyTPS{
	public class Crosshair : MonoBehaviour {
		
		public Vector2Variable targetSpread;
		public Vector2 defaultSpread;
		public Vector2 maxSpread=new Vector2(180,180);
		public RectTransform cross;
		public float spreadSpeed=5f;
		float t;
		Vector2 curSpread;

		
		void Update () {
			t=Time.deltaTime*spreadSpeed;

			// Only x is tested, and the clamp replaces both components with maxSpread.
			if(targetSpread.value.x > maxSpread.x){
				targetSpread.value=maxSpread;
			}
			
			curSpread=Vector2.Lerp(curSpread,targetSpread.value,t);
			cross.sizeDelta=curSpread;

			targetSpread.value=Vector2.Lerp(targetSpread.value,defaultSpread,Time.deltaTime);					
		}
	}
}
