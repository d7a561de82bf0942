using UnityEngine;

/// <summary>
/// One sound effect. The option screen mutes effects by deactivating the object they sit under
/// (SoundManager._fx), so a sound whose object is inactive stays silent.
/// </summary>
public class PlayOneShot : MonoBehaviour
{
    public AudioSource _audioSource;

    public void PlaySound()
    {
        if (!gameObject.activeInHierarchy) return;
        _audioSource.Play();
    }
}
