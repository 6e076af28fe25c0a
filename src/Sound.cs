/*
 * Plays a button's clip through the AudioSource on its own object, gated on IsSound in the
 * ServicesManager user data.
 */
using UnityEngine;

public class Sound : Singleton<Sound>
{
    public enum Button
    {
        Default
    }

    /// <summary>
    /// One clip per Button value, indexed by (int)button.
    /// </summary>
    public AudioClip[] ButtonClips;

    private AudioSource m_AudioSource;

    private void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
    }

    public void PlayButton(Button button)
    {
        if (Singleton<ServicesManager>.Instance.userData.IsSound)
        {
            // Default is 0, so ButtonClips needs at least one clip.
            m_AudioSource.PlayOneShot(ButtonClips[(int)button]);
        }
    }
}
