// Stand-in for Unity's UI (UnityEngine.UI): a Text prints its text when it is set, the stand-in
// screen. Not Unity: a plain stand-in.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;

        public string text
        {
            get => shown;
            set
            {
                shown = value;
                Console.WriteLine($"[{gameObject.name}] {value}");
            }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
