// Stand-in for Unity's UI package (namespace UnityEngine.UI): the members that src/ and example/
// call. Nothing is drawn; the example taps buttons and reads the rest.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    Engine.Guard(call);
                }
            }
        }
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float minWidth { get { return sprite ? sprite.width : 0; } }
        public float minHeight { get { return sprite ? sprite.height : 0; } }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
