using UnityEngine;
using VallezaFramework;

/// <summary>
/// 按钮音效：one clip for a button press and one for its release.
/// </summary>
public class ButtonAudioSceneComponent : SceneComponent
{
    public AudioSource audioSource;
    public AudioClip buttonPressClip;
    public AudioClip buttonUnpressClip;

    [AddListenerEvent]
    public void PlayButtonPressAudio()
    {
        audioSource.PlayOneShot(buttonPressClip);
    }

    [AddListenerEvent]
    public void PlayButtonUnpressAudio()
    {
        audioSource.PlayOneShot(buttonUnpressClip);
    }
}
