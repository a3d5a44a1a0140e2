/*
 * Loads the leg-break clip into the audio source, replacing its clip, and plays it.
 */
using UnityEngine;

/// <summary>
/// Plays the player's sounds.
/// </summary>
public class PlayerSounds : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip legBreak;

    public void PlayLegBreak()
    {
        audioSource.clip = legBreak;
        audioSource.Play();
    }
}
