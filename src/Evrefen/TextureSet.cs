namespace Evrefen
{
    using UnityEngine;

    /// <summary>
    /// A collection of photos, e.g. one minigame's background photos.
    /// </summary>
    [CreateAssetMenu(fileName = "TextureSet", menuName = "Code Strike/Texture Set")]
    public class TextureSet : ScriptableObject
    {
        public Texture2D[] photos;
    }
}
