using UnityEngine;

namespace MELVOLIO
{
    /// <summary>
    /// What one list entry shows: icon, title, message and an optional background colour, plus any
    /// caller data (a mission list puts its MInfo in customData).
    /// </summary>
    public class ItemData
    {
        public Sprite sprite;
        public string title;
        public string message;
        public bool setBgColor;
        public Color color = Color.white;
        public object customData;
    }
}
