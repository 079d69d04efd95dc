/*
 * Plays the game's sounds, loaded by name from Resources/Sounds. A persistent sound plays on an
 * audio source of its own under the manager until ReleaseSound stops and removes it.
 * FlipperAudioManager is the same manager under the game's name.
 */
global using FlipperAudioManager = Briteto.AudioManager;
using UnityEngine;

namespace Briteto
{
    public class AudioManager : Singleton<AudioManager>
    {
        /// <summary>
        /// Null when no sound has that name.
        /// </summary>
        public AudioSource PlaySoundPersistant(string soundName)
        {
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + soundName);

            if (clip == null)
            {
                return null;
            }

            AudioSource source = new GameObject(soundName).AddComponent<AudioSource>();
            source.transform.SetParent(transform, false);
            source.clip = clip;
            source.Play();

            return source;
        }

        public void ReleaseSound(AudioSource source)
        {
            source.Stop();
            Destroy(source.gameObject);
        }
    }
}
