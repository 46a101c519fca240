using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton for music and effects. Volumes run 0 to 100, are stored through
/// DataManager, and 0 mutes.
/// </summary>
public class SoundManager : MonoBehaviour
{

    public static SoundManager current;

    // Our Transform
    Transform MyTransform;

    //MUSIC
    public int SoundVolume = 100;
    public int MusicVolume = 100;
    public AudioSource MusicAudioSource;

    //SFX
    [Header("Audio Sources")]
    public int SFXChannels = 5;
    public AudioSource SFXLoopAudioSource;
    List<AudioSource> SFXAudioSources = new List<AudioSource>();

    #region sounds

    [Header("Rhinbo Sounds")]
    public AudioClip Jump;
    public AudioClip StartHighJump;
    public AudioClip JumpLandOnRoad;
    public AudioClip JumpLandOnVehicles;
    public AudioClip HighJumpLand;
    public AudioClip HighJumpLandSuccess;
    public AudioClip Dodge;
    public AudioClip Slide;
    public AudioClip Charge;
    public AudioClip DeathGroundImpact;
    public AudioClip SaveMe;
    public AudioClip ObstacleHit;
    public AudioClip CarHit;
    public AudioClip SmashCar;
    public AudioClip RageModeReady;
    public AudioClip RageModeActivation;
    public AudioClip RageModeHitObstacle;

    [Header("Car/Vehicles")]
    public AudioClip Siren;
    public AudioClip SirenDead;
    public AudioClip CarSmashLand;
    public AudioClip TramDriving;
    public AudioClip TruckDriving;

    [Header("UI / FX")]
    public AudioClip TapSound;
    public AudioClip CashRegister;
    public AudioClip CoinCollect;
    public AudioClip ItemPickup;
    public AudioClip MysteryBoxOpenSound;
    public AudioClip EquipJacket;
    public AudioClip LevelUp;
    public AudioClip SwatVanBash1;
    public AudioClip SwatVanBash2;

    #endregion

    // Variables for Coin combos
    private float _lastCoinPickupTime;
    private int _coinCombo;

    //Awake is always called when the script instance is loaded
    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its whole
        // GameObject. Only the kept instance subscribes to sceneLoaded.
        if (current == null)
        {
            current = this;

            // Get our Component Transform
            MyTransform = transform;

            // Only if we don't destroy on load, like for the sounds.            
            DontDestroyOnLoad(gameObject);

            // Get Saved SoundValues
            SoundVolume = DataManager.GetInt("SoundVolume", 100);
            MusicVolume = DataManager.GetInt("MusicVolume", 100);

            // Create all our AudioSources
            for (int i = 0; i < SFXChannels; i++)
            {
                // Add the new AudioSources
                AudioSource NewSource = this.gameObject.AddComponent<AudioSource>();

                // Some basic setings
                NewSource.playOnAwake = false;
                // 0 makes each effect channel fully 2D.
                NewSource.spatialBlend = 0;

                // add it to our List
                SFXAudioSources.Add(NewSource);
            }
            // Play our Music
            if (MusicVolume > 0)
            {
                // MusicVolume only decides whether music plays; it is never written to the
                // source's volume.
                MusicAudioSource.Play();
            }
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnSceneLoaded(Scene _scene, LoadSceneMode _mode)
    {
        // Every scene load resets the music pitch to 1 and stops the score loop.
        MusicAudioSource.pitch = 1;
        SFXLoopAudioSource.Stop();
    }

    public void SetSoundVolume(int volume)
    {
        SoundVolume = volume;
        DataManager.SetInt("SoundVolume", SoundVolume);
    }

    public void SetMusicVolume(int volume)
    {
        MusicVolume = volume;
        DataManager.SetInt("MusicVolume", MusicVolume);

        // Only 0 and 100 change playback; any other value just stores the setting.
        if (volume == 0)
        {
            if (MusicAudioSource.isPlaying)
            {
                MusicAudioSource.Stop();
            }
        }
        else if (volume == 100)
        {
            if (!MusicAudioSource.isPlaying)
            {
                MusicAudioSource.Play();
            }
        }
    }

    #region play-methods

    public void PlayJump()
    {
        PlaySound(Jump);
    }

    public void PlayStartHighJump()
    {
        PlaySound(StartHighJump);
    }

    public void PlayJumpLandOnRoad()
    {
        PlaySound(JumpLandOnRoad);
    }
    public void PlayJumpLandOnVehicles()
    {
        PlaySound(JumpLandOnVehicles);
    }

    public void PlayHighJumpLand()
    {
        PlaySound(HighJumpLand);
    }

    public void PlayHighJumpLandSuccess()
    {
        PlaySound(HighJumpLandSuccess);
    }

    public void PlayDodge()
    {
        PlaySound(Dodge);
    }

    public void PlaySlide()
    {
        PlaySound(Slide);
    }

    public void PlayCharge()
    {
        PlaySound(Charge);
    }

    public void PlayDeathGroundImpact()
    {
        PlaySound(DeathGroundImpact);
    }

    public void PlaySaveMe()
    {
        PlaySound(SaveMe);
    }

    public void PlayObstacleHit()
    {
        PlaySound(ObstacleHit);
    }

    public void PlayCarHit()
    {
        PlaySound(CarHit);
    }

    public void PlaySmashCar()
    {
        PlaySound(SmashCar);
    }

    public void PlayCarSmashLand(Vector3 position)
    {
        PlaySound(CarSmashLand, position);
    }

    public void PlayRageModeReady()
    {
        PlaySound(RageModeReady);
    }

    public void PlayRageModeActivation()
    {
        PlaySound(RageModeActivation);
    }

    public void PlayRageModeHitObstacle()
    {
        PlaySound(RageModeHitObstacle);
    }

    public void PlayCoinCollect()
    {
        // Time for resetting the combo
        float _comboResetTime = 0.3f;

        // Increment our combo
        if (_lastCoinPickupTime > Time.time - _comboResetTime)
        { _coinCombo++; }
        else
        { _coinCombo = 0; } // reset coin combo

        // save the time
        _lastCoinPickupTime = Time.time;

        // if we want to cap the pitch, we can do it with the combo
        float pitch = Mathf.Clamp((1.0f + _coinCombo * 0.01f), 1.0f, 1.2f);

        // Play the sound
        PlaySound(CoinCollect, pitch);
    }

    public void PlayTapSound()
    {
        PlaySound(TapSound);
    }

    public void PlayCashRegister()
    {
        PlaySound(CashRegister);
    }

    public void PlayItemPickup()
    {
        PlaySound(ItemPickup);
    }

    public void PlayMysteryBoxOpenSound()
    {
        PlaySound(MysteryBoxOpenSound);
    }

    public void PlayEquipJacket()
    {
        PlaySound(EquipJacket);
    }

    public void PlayLevelUp()
    {
        PlaySound(LevelUp);
    }

    /// <summary>
    /// Any index other than 0 plays the second clip.
    /// </summary>
    public void PlaySwatVanBash(int index)
    {
        if (index == 0)
        {
            PlaySound(SwatVanBash1);
        }
        else
        {
            PlaySound(SwatVanBash2);
        }
    }

    #endregion

    // Find a free channel, if there is none, return null
    AudioSource FindSFXChannel()
    {
        // Returns the first idle channel. Channels keep their last clip after finishing, so an
        // idle one can be given a new clip.
        for (int i = 0; i < SFXAudioSources.Count; i++)
        {
            if (!SFXAudioSources[i].isPlaying)
            {
                return SFXAudioSources[i];
            }
        }
        return null;
    }

    #region SFX-play-method

    public void PlaySound(AudioClip clip)
    {
        PlaySound(clip, 1.0f);
    }

    /// <summary>
    /// Plays a sound
    /// </summary>
    /// <param name="clip">Our Audioclip to play</param>
    public void PlaySound(AudioClip clip, float pitch)
    {
        // If we don't want any sound, return
        if (SoundVolume == 0)
            return;

        if (clip != null)
        {
            bool isAlreadyPlaying = false;

            // Go through all audio sources and find the clip
            for (int i = 0; i < SFXAudioSources.Count; i++)
            {
                var audioSource = SFXAudioSources[i];

                // A clip already assigned to a channel is restarted there with the new pitch, even
                // mid-play, so one clip never overlaps itself across channels. It keeps the volume
                // set when it was assigned.
                if (audioSource.clip != null && audioSource.clip.GetInstanceID() == clip.GetInstanceID())
                {
                    audioSource.pitch = pitch;
                    audioSource.Play();
                    isAlreadyPlaying = true;
                }
            }
            // If the clip is not yet available, find a free channel and play it
            if (!isAlreadyPlaying)
            {
                AudioSource source = FindSFXChannel();
                if (source)
                {
                    source.pitch = pitch;
                    source.clip = clip;
                    // 0 to 100 maps to 0 to 1, so 50 gives 0.5.
                    source.volume = SoundVolume / 100f;
                    source.Play();
                }
                else
                {
                    // If not enough free channels available, we play our clip at our own position
                    PlaySound(clip, MyTransform.position);
                }
            }
        }
    }

    /// <summary>
    /// Plays a sound at a given position in the world.
    /// </summary>
    /// <param name="clip">Our Audioclip to play</param>
    /// <param name="position">Position in world space</param>
    public void PlaySound(AudioClip clip, Vector3 position)
    {
        // If we don't want any sound, return
        if (SoundVolume == 0)
            return;

        // Make the clip play at the coordinates
        if (clip != null)
        {
            AudioSource.PlayClipAtPoint(clip, position, SoundVolume / 100f);
        }
    }

    #endregion

    /// <summary>
    /// Drives the looping score source. While muted, a start request is ignored and a stop request
    /// still stops it.
    /// </summary>
    public void PlayScore(bool _play)
    {
        // If we don't want any sound, return
        if (_play && SoundVolume == 0)
            return;

        if (SoundVolume == 0)
        {
            if (SFXLoopAudioSource.isPlaying)
            {
                SFXLoopAudioSource.Stop();
            }
            return;
        }
        if (_play)
        {
            if (!SFXLoopAudioSource.isPlaying)
            {
                SFXLoopAudioSource.Play();
            }
        }
        else
        {
            if (SFXLoopAudioSource.isPlaying)
            {
                SFXLoopAudioSource.Stop();
            }
        }
    }

    public void OnRageModeActivation(bool _isActive)
    {
    }
}
