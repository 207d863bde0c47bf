/*
 * Hands this button's transform to GameManager when one exists, otherwise to the main-menu
 * manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MyTPS{
public class CurrentButton : MonoBehaviour {
    public void Current(bool tips){
        if(GameManager.instance){
            GameManager.instance.CurrentIcon(tips,transform);
        }
        else{
            MyTPS.MainMenu.MenuManager.inst.CurrentIcon(tips,transform);
        }        
    }
}
}
