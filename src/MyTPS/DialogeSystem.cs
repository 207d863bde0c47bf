/*
 * Runs a paged dialogue box through the static inst. StartDialoge loads the first page, a
 * coroutine slides the panel up and reveals the text letter by letter, and TouchScreen either
 * completes the current page or moves to the next one. After the last page it closes the box and
 * runs the dialogue's endDial. canTouch gates input so one tap cannot act twice, and done tells
 * whether the page is fully shown. All waits use unscaled time, so the box keeps working while
 * Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class DialogeSystem : MonoBehaviour
    {
        public static DialogeSystem inst;
        [HideInInspector]
        public Dialoge currentDialoge;
        public Animator dialogeUI;
        public Text nameNPS;
        public Text textDialoge;
        public Image portrait;
        public AudioClip ringPhone;
        public GameObject arrow;
        private int currentMsg;
        [Space(10)]
        public float timeNext = 0.05f;
        bool canTouch;
        bool done; //The text is dispayed

        void Awake()
        {
            inst = this;
        }

        // Start dialog.
        public void StartDialoge(Dialoge dial)
        {
            currentDialoge = dial;
            nameNPS.text = currentDialoge.pages[0].nameNPS;
            textDialoge.text = string.Empty;
            portrait.sprite = currentDialoge.portraits[currentDialoge.pages[0].idSprite];
            currentMsg = 0;
            canTouch = false;
            StartCoroutine("StartDialogeIE");
        }
        
        // Scroll the text of the dialog
        IEnumerator StartDialogeIE()
        {
            dialogeUI.gameObject.SetActive(true);
            dialogeUI.Play("Up");
            yield return new WaitForSecondsRealtime(0.5f);
            // Pages flagged anim play the ring animation and sound first; Ding then starts the
            // text and re-enables touch itself.
            if (currentDialoge.pages[0].anim)
                StartCoroutine("Ding");
            else
            {
                StartCoroutine("AnimateText");
                yield return new WaitForSecondsRealtime(0.05f);
                canTouch = true;
            }
        }

        IEnumerator AnimateText()
        {
            AudioManager.inst.TextAudio(true);
            done = false;
            int i = 0;
            textDialoge.text = "    ";
            // One character is appended every timeNext realtime seconds, so a 40-character page at
            // the default 0.05 takes about 2 seconds; the four leading spaces act as an indent.
            while (i < currentDialoge.pages[currentMsg].text.Length)
            {
                textDialoge.text += currentDialoge.pages[currentMsg].text[i++];
                yield return new WaitForSecondsRealtime(timeNext);
            }
            arrow.SetActive(true);
            done = true;
            AudioManager.inst.TextAudio(false);
        }

        // Touch event
        public void TouchScreen()
        {
            if (!canTouch) return;
            canTouch = false;
            AudioManager.inst.Click();
            if(done) // If the text is Animated the player can go to the next message
            {
                arrow.SetActive(false);
                currentMsg++;
                // currentMsg reaches pages.Count only after the last page has been read; with 3
                // pages, the tap after page index 2 raises it to 3 and closes the box.
                if (currentMsg == currentDialoge.pages.Count) // End Dialog
                {
                    dialogeUI.Play("Down");
                    StartCoroutine(EndDialoge());
                    return;
                }
                portrait.sprite = currentDialoge.portraits[currentDialoge.pages[currentMsg].idSprite];
                nameNPS.text = currentDialoge.pages[currentMsg].nameNPS;
                textDialoge.text = string.Empty;
                if (currentDialoge.pages[currentMsg].anim)
                    StartCoroutine("Ding");
                else
                {
                    StartCoroutine("AnimateText");
                    StartCoroutine(CantTouchThis());
                }
            }
            else // Else displays the whole text
            {
                // Stopping by name works only because AnimateText is always started with its
                // string name.
                StopCoroutine("AnimateText");
                AudioManager.inst.TextAudio(false);
                textDialoge.text = "    " + currentDialoge.pages[currentMsg].text;
                done = true;
                arrow.SetActive(true);
                StartCoroutine(CantTouchThis());
            }
        }

        IEnumerator Ding()
        {
            dialogeUI.Play("Ding");
            AudioManager.inst.ActionSound(ringPhone, 0.9f);
            yield return new WaitForSecondsRealtime(0.4f);
            StartCoroutine("AnimateText");
            yield return new WaitForSecondsRealtime(0.05f);
            canTouch = true;
        }

        /// <summary>
        /// Re-enables input after 0.05 realtime seconds so a single tap cannot both skip the text
        /// and turn the page.
        /// </summary>
        IEnumerator CantTouchThis()
        {
            yield return new WaitForSecondsRealtime(0.05f);
            canTouch = true;
        }

        /// <summary>
        /// Waits for the Down animation before running the end event and hiding the panel.
        /// </summary>
        IEnumerator EndDialoge()
        {
            yield return new WaitForSecondsRealtime(0.5f);
            currentDialoge.endDial.Execute();
            dialogeUI.gameObject.SetActive(false);
        }
    }
}
