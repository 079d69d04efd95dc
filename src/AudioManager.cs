/*
 * Plays the game's sounds; FlipperAudioManager is the same manager under the game's name.
 */
global using FlipperAudioManager = Briteto.AudioManager;
using UnityEngine;

namespace Briteto
{
    public class AudioManager : Singleton<AudioManager>
    {
        public AudioSource PlaySoundPersistant(string soundName)
        {
            return null;
        }

        public void ReleaseSound(AudioSource source)
        {
        }
    }
}
