/*
 * Handles the in-game pause/map menu, the free-money ad panel, the exit dialog and the social
 * screens. MenuUp pauses the game with timeScale 0, mutes effects and takes one big-map render;
 * MenuDown undoes this. CheckVideo runs a connectivity request before showing the ad panel. The
 * pause state at that moment is stored in PlayerManager.freeMoneyFromMenu, so CloseFreePanel
 * resumes the game only if the panel paused it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

namespace MyTPS{
    public class GameMenu : MonoBehaviour {
        public GameObject menu_UI;
        public GameObject bigCam;
        public GameObject refuseButton;
        public GameObject shopButton;


        public GameObject panelADFree;
        public Text textAD;
        public GameObject watchBtn;

        public GameObject exitPanel;
        public Text textExit;
        public GameObject exitBtn;
        public GameObject menuBtn;

        public GameObject shopIcon;

        bool check;


        void Update()
        {   
            // This is checked every frame: the shop icon is hidden while a repeat mission runs or
            // the police stars are nonzero.
            if(RepeatMissionManager.inst.missionOn || PoliceManager.inst.stars!=0){
                shopIcon.SetActive(false);
            }else{
                shopIcon.SetActive(true);
            }
        }

        public void MenuUp()
        {   
            if(PlayerPrefs.GetInt("MapBtn")==0){
                PlayerPrefs.SetInt("MapBtn",1);
                Analytics.CustomEvent("map_button");
            }


            AudioManager.inst.PlayMenuMusic();
            AudioManager.inst.Click();
            // -80 dB is the mixer floor, so effects are silenced while paused; MenuDown restores
            // them through SFXVolumeInGame.
            FindObjectOfType<Settings>().mixer.SetFloat("SFX",-80f);

            PlayerManager.inst.UpdateAmmo();
            //Shop Button
            if(RepeatMissionManager.inst.missionOn || PoliceManager.inst.stars!=0){
                shopButton.SetActive(false);
            }else{
                shopButton.SetActive(true);
            }

            //Refuse Button
            if(RepeatMissionManager.inst.currentMission==RepeatMissions.None){
                refuseButton.SetActive(false);
            }else{
                refuseButton.SetActive(RepeatMissionManager.inst.missionOn);
            }                  

            // The big-map camera is enabled only for one manual Render and is then disabled again.
            // The map shows a single snapshot, taken while the minimap is switched to big-map
            // mode.
            Time.timeScale=0;            
            Minimap.inst.ForBigMap(true);
            bigCam.SetActive(true);
            bigCam.GetComponent<Camera>().Render();
            bigCam.SetActive(false);
            Minimap.inst.ForBigMap(false);
            menu_UI.SetActive(true);
            
        }


        public void MenuDown()
        {
            AudioManager.inst.Click();
            AudioManager.inst.ExitMenu();
            Time.timeScale=1;
            FindObjectOfType<Settings>().SFXVolumeInGame();
            menu_UI.SetActive(false);            
        }

        public void CheckVideo(){
            // The check flag stops repeated taps from starting parallel requests; it is cleared
            // when the panel opens.
            if(!check){
                check=true;                
                StartCoroutine(CheckInternetConnection());
            }
        }

        System.Collections.IEnumerator CheckInternetConnection(){
            WWW www=new WWW("http://google.com");
            yield return www;
            bool er;
            // Any request error counts as offline, and the watch button stays hidden.
            if(www.error!=null){
                er = true;
            }else{
                er = false;
            }

            //IF FROM MENU
            if(Time.timeScale==0){
                PlayerManager.inst.freeMoneyFromMenu=true;

            }else{
                PlayerManager.inst.freeMoneyFromMenu=false;
                Time.timeScale=0;
            }

            AudioManager.inst.Click();

            // Video
            if(!er && AdsManager.Instance && AdsManager.Instance.CheckVideo()){
                textAD.text="Watch AD\nfor money!";
                watchBtn.SetActive(true);
            }else{
                textAD.text="No video. Try again later.";
                watchBtn.SetActive(false);
            }

            panelADFree.SetActive(true);
            check=false;
        }

        public void FreeMoney(){
            AudioManager.inst.Click();            
            PlayerManager.inst.freeMoney=true;           
            if (AdsManager.Instance != null){                
                AdsManager.Instance.ShowAdsReward();
            }
            if(GameManager.instance){
                // The stopPanel is shown only when a GameManager instance exists.
                GameManager.instance.stopPanel.SetActive(true);
            }
            panelADFree.SetActive(false);
        }


        public void CloseFreePanel(){
            AudioManager.inst.Click();
            // The game resumes only if this panel paused it, so closing the panel over the pause
            // menu keeps the game paused.
            if(!PlayerManager.inst.freeMoneyFromMenu)
            Time.timeScale=1;
            panelADFree.SetActive(false);
        }        

        public void WatchAD(){           
            if (AdsManager.Instance != null){                
                AdsManager.Instance.ShowAdsReward();
            }

            if(GameManager.instance){
                GameManager.instance.stopPanel.SetActive(true);
            }

            PlayerManager.inst.panelAD.SetActive(false);
        }


        public void CloseAD(){
            AudioManager.inst.Click();
            PlayerManager.inst.panelAD.SetActive(false);
            // Unlike CloseFreePanel, this always resumes the game.
            Time.timeScale=1;
        }


        /// <summary>
        /// One panel serves both choices: exit picks the label and which confirm button is visible.
        /// </summary>
        public void OpenExitMenu(bool exit){
            AudioManager.inst.Click();
            if(exit){
                textExit.text="Exit";
                exitBtn.SetActive(true);
                menuBtn.SetActive(false);
            }else{
                textExit.text="Main Menu";
                exitBtn.SetActive(false);
                menuBtn.SetActive(true);
            }
            exitPanel.SetActive(true);
        }

        public void OpenAchiv(){
            AudioManager.inst.Click();
            if(SocialInstance.Instance)
            SocialInstance.Instance.ShowAchievements();
        }

        public void OpenLeadBoard(){
            AudioManager.inst.Click();
            if(SocialInstance.Instance)
            SocialInstance.Instance.ShowLeaderboards();
        }

        public void Exit(){
            Application.Quit();
        }

        public void MainMenu(){
            // timeScale is global and stays in effect after a scene load, so the game is unpaused
            // before the load.
            Time.timeScale=1;
            LoadingManager.LoadScene(1);
        }
    } 

}
