using System.Collections.Generic;
using UnityEngine;
using MyTPS.Events;

namespace MyTPS
{
    /// <summary>
    /// A dialogue shown page by page by DialogeSystem; endDial runs after the last page.
    /// </summary>
    [CreateAssetMenu(menuName = "Mission/Dialoge")]
    public class Dialoge : ScriptableObject
    {
        public List<Page> pages;
        public Sprite[] portraits;
        public EventSystem endDial;

        [System.Serializable]
        public class Page
        {
            public string nameNPS;
            public string text;
            /// <summary>Index into portraits.</summary>
            public int idSprite;
            /// <summary>Ring the phone before the text types out.</summary>
            public bool anim;
        }
    }
}
