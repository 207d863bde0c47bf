/*
 * Drives a weapon-selection menu through five animator bools. WT toggles the weapon-type panel and
 * closes every category. Each category method toggles its own bool and clears the other three, so
 * at most one category stays open. ReInit puts back the fist sprite and resets all flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

namespace MyTPS{
    public class AnimationWeapon:MonoBehaviour{
        public Animator animator;
        Image curWeap;
        public Sprite fist;
        void Awake(){
            curWeap=GetComponent<Image>();
        }
        public void SpriteWeapon(Sprite sprite){
            curWeap.sprite=sprite;
        }
        public void ReInit(){
        	curWeap.sprite=fist;
            animator.SetBool("WT",false);
            animator.SetBool("MP",false);
            animator.SetBool("PP",false);
            animator.SetBool("LWP",false);
            animator.SetBool("HWP",false);
            // A zero-length CrossFade switches to Idle at once instead of blending from the
            // current menu state.
            animator.CrossFade("Idle",0);
        }
        public void WeaponType(){
            // This is the same toggle as the click overload, but without the sound or the
            // analytics event.
            animator.SetBool("WT",!animator.GetBool("WT"));
            animator.SetBool("MP",false);
            animator.SetBool("PP",false);
            animator.SetBool("LWP",false);
            animator.SetBool("HWP",false);
        }
        public void WeaponType(bool click){
        	//FOR WEAPON TIPS
        	if(PlayerPrefs.GetInt("WeapBtn")==0){
				PlayerPrefs.SetInt("WeapBtn",1);
				Analytics.CustomEvent("weapon_button");
        	}


            animator.SetBool("WT",!animator.GetBool("WT"));
            animator.SetBool("MP",false);
            animator.SetBool("PP",false);
            animator.SetBool("LWP",false);
            animator.SetBool("HWP",false);
            if(click)
            AudioManager.inst.Click();
        }
        public void Melee(){
            // Calling this again while MP is set clears it, so the same button both opens and
            // closes the melee category.
            animator.SetBool("MP",!animator.GetBool("MP"));
            animator.SetBool("PP",false);
            animator.SetBool("LWP",false);
            animator.SetBool("HWP",false);
            AudioManager.inst.Click();

        }
        public void Pistols(){
            animator.SetBool("PP",!animator.GetBool("PP"));
            animator.SetBool("MP",false);
            animator.SetBool("LWP",false);
            animator.SetBool("HWP",false);
            AudioManager.inst.Click();
        }
        public void Light(){
            animator.SetBool("LWP",!animator.GetBool("LWP"));
            animator.SetBool("PP",false);
            animator.SetBool("MP",false);
            animator.SetBool("HWP",false);
            AudioManager.inst.Click();
        }
        public void Heavy(){
            animator.SetBool("HWP",!animator.GetBool("HWP"));
            animator.SetBool("PP",false);
            animator.SetBool("LWP",false);
            animator.SetBool("MP",false);
            AudioManager.inst.Click();
        }
    }
}
