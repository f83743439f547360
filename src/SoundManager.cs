/*
 * The game's sound: lobby, in-game and boss music on one looping source, and sound effects, each
 * switched on or off and given a volume in the settings, which are saved. It also holds the clips the
 * game's objects play; the scene sets them, and an entry left unset plays nothing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so one manager lives on across
    /// scene loads.
    /// </summary>
    public static SoundManager instance { get; private set; }

    [SerializeField] private AudioClip lobbyBgm;
    [SerializeField] private AudioClip ingameBgm;
    [SerializeField] private AudioClip ingameBossBgm;
    /// <summary>
    /// Hit sounds that GetRandomHit picks among; the list starts with one unset entry.
    /// </summary>
    [SerializeField] private AudioClipInfor[] hitSE = { new AudioClipInfor() };
    [SerializeField] private AudioClipInfor collectItemSE = new AudioClipInfor();
    [SerializeField] private AudioClipInfor collectCoinSE = new AudioClipInfor();

    [Header("Effects played by the manager")]
    public AudioClip ChestIngameAC;
    public AudioClip BarrelIngameAC;
    public AudioClip OpenRewardAC;
    public AudioClip ShowMaterialAC;

    [Header("Effects played by the game's objects")]
    public AudioClipInfor p_Run = new AudioClipInfor();
    public AudioClipInfor p_Jump = new AudioClipInfor();
    public AudioClipInfor p_Dead = new AudioClipInfor();
    public AudioClipInfor p_Hit = new AudioClipInfor();
    public AudioClipInfor renKiem = new AudioClipInfor();
    public AudioClipInfor[] S1 = { new AudioClipInfor() };
    public AudioClipInfor S2_01 = new AudioClipInfor();
    public AudioClipInfor S2_02 = new AudioClipInfor();
    public AudioClipInfor S2_03 = new AudioClipInfor();
    public AudioClipInfor S3_01 = new AudioClipInfor();
    public AudioClipInfor S4_01 = new AudioClipInfor();
    public AudioClipInfor S5_01 = new AudioClipInfor();
    public AudioClipInfor S6_01 = new AudioClipInfor();
    public AudioClipInfor S6_02 = new AudioClipInfor();
    public AudioClipInfor S7_01 = new AudioClipInfor();
    public AudioClipInfor S8_01 = new AudioClipInfor();
    public AudioClipInfor S9_01 = new AudioClipInfor();
    public AudioClipInfor S10_01 = new AudioClipInfor();
    public AudioClipInfor S11_01 = new AudioClipInfor();
    public AudioClipInfor S11_02 = new AudioClipInfor();
    public AudioClipInfor S11_03 = new AudioClipInfor();
    public AudioClipInfor S12_01 = new AudioClipInfor();
    public AudioClipInfor S12_02 = new AudioClipInfor();
    public AudioClipInfor S13_01 = new AudioClipInfor();
    public AudioClipInfor S14_01 = new AudioClipInfor();
    public AudioClipInfor S15_01 = new AudioClipInfor();
    public AudioClipInfor S16_01 = new AudioClipInfor();
    public AudioClipInfor S17_01 = new AudioClipInfor();
    public AudioClipInfor S17_02 = new AudioClipInfor();
    public AudioClipInfor S18_01 = new AudioClipInfor();

    /// <summary>
    /// bgmSource loops the music, while seSource plays the effects through PlaySE.
    /// </summary>
    private AudioSource bgmSource;
    private AudioSource seSource;

    public bool BackgroundMusicEnable { get; private set; }
    public bool SoundEffectEnable { get; private set; }
    public float BackgroundVolume { get; private set; }
    public float SoundEffectVolume { get; private set; }

    private void Awake()
    {
        // A second manager destroys its own object and returns before it reads settings or adds
        // sources.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        // Missing settings default to on and to full volume 1; the flags are stored as 1 for on
        // and 0 for off.
        BackgroundMusicEnable = PlayerPrefs.GetInt("BackgroundMusicEnable", 1) != 0;
        SoundEffectEnable = PlayerPrefs.GetInt("SoundEffectEnable", 1) != 0;
        BackgroundVolume = PlayerPrefs.GetFloat("BackgroundVolume", 1f);
        SoundEffectVolume = PlayerPrefs.GetFloat("SoundEffectVolume", 1f);

        // Both sources are added to this object at run time, and the music source takes the saved
        // volume at once.
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        bgmSource.volume = BackgroundVolume;
        seSource = gameObject.AddComponent<AudioSource>();
        // The app opens on the lobby music, which plays on into the home screen.
        PlayLobbyBgm();
    }

    public void SetBgmStatus(bool enable)
    {
        BackgroundMusicEnable = enable;
        PlayerPrefs.SetInt("BackgroundMusicEnable", enable ? 1 : 0);
        // Turning music off stops the source but keeps its clip; turning it on plays that clip
        // again if one is set.
        if (!enable)
        {
            bgmSource.Stop();
        }
        else if (bgmSource.clip != null)
        {
            bgmSource.Play();
        }
    }

    /// <summary>
    /// Only the flag and its saved value change here; a sound that is already playing is not
    /// stopped.
    /// </summary>
    public void SetSeStatus(bool enable)
    {
        SoundEffectEnable = enable;
        PlayerPrefs.SetInt("SoundEffectEnable", enable ? 1 : 0);
    }

    /// <summary>
    /// Applied at once to the music source, unlike SetSEVolume, which only stores its value.
    /// </summary>
    public void SetBGMVolume(float volume)
    {
        BackgroundVolume = volume;
        bgmSource.volume = volume;
        PlayerPrefs.SetFloat("BackgroundVolume", volume);
    }

    /// <summary>
    /// The effect volume is kept and saved but is not set on seSource here.
    /// </summary>
    public void SetSEVolume(float volume)
    {
        SoundEffectVolume = volume;
        PlayerPrefs.SetFloat("SoundEffectVolume", volume);
    }

    public void PlayLobbyBgm()
    {
        PlayBgm(lobbyBgm);
    }

    public void PlayIngameBgm()
    {
        PlayBgm(ingameBgm);
    }

    public void PlayIngameBossBgm()
    {
        PlayBgm(ingameBossBgm);
    }

    /// <summary>
    /// Stops the battle music, the boss track included; the lobby music is left playing.
    /// </summary>
    public void StopIngameBgm()
    {
        // The current clip decides: while the lobby clip or no clip is set, nothing is stopped.
        if (bgmSource.clip == ingameBgm || bgmSource.clip == ingameBossBgm)
        {
            bgmSource.Stop();
        }
    }

    public void PlaySE(AudioClip clip)
    {
        seSource.PlaySE(clip);
    }

    public void PlayCollectItemSE()
    {
        seSource.PlaySE(collectItemSE);
    }

    public void PlayCollectCoinSE()
    {
        seSource.PlaySE(collectCoinSE);
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can be
    /// picked.
    /// </summary>
    public AudioClipInfor GetRandomHit()
    {
        return hitSE[Random.Range(0, hitSE.Length)];
    }

    /// <summary>
    /// The track is kept even while music is off, so switching music on plays it.
    /// </summary>
    private void PlayBgm(AudioClip clip)
    {
        // The same clip that is already playing is left alone, so asking for the current track
        // again does not restart it.
        if (bgmSource.clip == clip && bgmSource.isPlaying)
        {
            return;
        }

        // The clip is set before the on/off check, so a later SetBgmStatus(true) plays it.
        bgmSource.clip = clip;
        bgmSource.volume = BackgroundVolume;
        // A null clip or music that is switched off leaves the source stopped.
        if (BackgroundMusicEnable && clip != null)
        {
            bgmSource.Play();
        }
        else
        {
            bgmSource.Stop();
        }
    }
}
