// Stand-in for Unity's UI package (UnityEngine.UI): Image and Button, with only the members that
// src/, the example and the engine stand-in call. Nothing is drawn; a tap comes from Engine.Tap.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public sealed class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}
