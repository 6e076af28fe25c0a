/*
 * Each Play method fires one inspector-assigned clip with PlayOneShot on the AudioSource fetched
 * in Awake, so overlapping effects don't cut each other off. SetMute and SetUnMute flip that same
 * source's mute, silencing every effect at once. Awake also stores the component in the static
 * instance for other code to reach.
 */
using UnityEngine;

namespace EVROVIA.Six
{
    /// <summary>
    /// Plays the game scene's sound effects on the AudioSource beside it.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager instance;

        public AudioClip ButtonClip;
        public AudioClip StartClip;
        public AudioClip TapWoodClip;
        public AudioClip EndGameAndBackClip;
        public AudioClip GameoverClip;
        public AudioClip TakeStarClip;
        public AudioClip BoughtItemClip;
        public AudioClip FallClip;
        public AudioClip WoodFallToWoodClip;

        private AudioSource audioSource;

        void Awake()
        {
            // When several SoundManagers wake, the last one wins, and no code here clears instance
            // when it is destroyed.
            instance = this;
            // Without an AudioSource on this GameObject, every Play and mute call throws.
            audioSource = GetComponent<AudioSource>();
        }

        public void PlayButtonSound()
        {
            audioSource.PlayOneShot(ButtonClip);
        }

        public void PlayStartSound()
        {
            audioSource.PlayOneShot(StartClip);
        }

        public void PlayTapWoodSound()
        {
            audioSource.PlayOneShot(TapWoodClip);
        }

        public void PlayEndGameAndBackSound()
        {
            audioSource.PlayOneShot(EndGameAndBackClip);
        }

        public void PlayGameoverSound()
        {
            audioSource.PlayOneShot(GameoverClip);
        }

        public void PlayTakeStarSound()
        {
            audioSource.PlayOneShot(TakeStarClip);
        }

        public void PlayBoughtItemSound()
        {
            audioSource.PlayOneShot(BoughtItemClip);
        }

        public void PlayFallSound()
        {
            audioSource.PlayOneShot(FallClip);
        }

        public void PlayWoodFallToWoodSound()
        {
            audioSource.PlayOneShot(WoodFallToWoodClip);
        }

        public void SetMute()
        {
            audioSource.mute = true;
        }

        public void SetUnMute()
        {
            audioSource.mute = false;
        }
    }
}
