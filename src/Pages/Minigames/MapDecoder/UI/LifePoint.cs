/*
 * Drives one life indicator's animator: HasLife is true while LifesManager's life count is at
 * least PointNumber. Example: with 2 lives, points numbered 1 and 2 show a life and point 3 does
 * not. PlayDrawCrossSound plays the cross sound once.
 */
using System;
using Audio;
using Pages.Minigames.MapDecoder;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder.UI
{
    [RequireComponent(typeof(Animator))]
    public class LifePoint : MonoBehaviour
    {
        public int PointNumber;
        public LifesManager LifesManager;
        public AudioFileDetails DrawCrossAudio;

        private Animator _animator;

        public void PlayDrawCrossSound()
        {
            AudioMasterSystem.PlayAudioOnce(this.DrawCrossAudio);
        }

        void Start()
        {
            _animator = GetComponent<Animator>();

            LifesManager.Lifes
                .Select(lifes => lifes >= PointNumber)
                .Subscribe(hasLife =>
                {
                    _animator.SetBool("HasLife", hasLife);
                })
                .AddTo(this);
        }
    }
}
