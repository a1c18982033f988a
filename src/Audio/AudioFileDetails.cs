namespace Audio
{
    using System;
    using UnityEngine;

    /// <summary>
    /// One sound as set up in the inspector: the clip and the volume it plays at. A missing clip
    /// plays nothing.
    /// </summary>
    [Serializable]
    public class AudioFileDetails
    {
        public AudioClip clip;

        [Range(0f, 1f)]
        public float volume = 1f;
    }
}
