/*
 * Gives other scripts one shared audio manager through the static _instance, which AttackAudio
 * also reads for its parent and its mute flag. Each Play...Click method plays one assigned
 * AudioSource unless IsCloseAudio is true. CloseNight stops all ten sources, whatever the flag
 * says.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set only while it is still null, so the first AudioManager to run Awake is the one every
    /// caller reaches; later instances leave it unchanged.
    /// </summary>
    public static AudioManager _instance;

    public AudioSource PlayerDeathAudio;
    public AudioSource TeammateJoinAudio;
    public AudioSource RocketLauncherAudio;
    public AudioSource ButtonAudio;
    public AudioSource GameWinAudio;
    public AudioSource BossFlashAudio;
    public AudioSource LoadTeammate;
    public AudioSource GoldAudio;
    public AudioSource LevelButAudio;
    public AudioSource Level;
    /// <summary>
    /// Mute switch, checked only when a sound starts; setting it does not silence sounds that are
    /// already playing.
    /// </summary>
    public bool IsCloseAudio;
    void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
    }

    void Start()
    {
        
    }
    void Update()
    {
        
    }
    /// <summary>
    /// Every Play...Click method has this shape: return when muted, otherwise call Play, which
    /// restarts the clip from the beginning if it is already playing.
    /// </summary>
    public void PlayPlayerDeathAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        PlayerDeathAudio.Play();

    }

    public void PlayTeammateJoinAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        TeammateJoinAudio.Play();
    }
    public void PlayRocketLauncherAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        RocketLauncherAudio.Play();
    }
    public void PlayButtonAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        ButtonAudio.Play();
    }
    public void PlayGameWinAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        GameWinAudio.Play();
    }
    public void PlayBossFlashAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        BossFlashAudio.Play();
    }
    public void PlayLoadTeammateAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        LoadTeammate.Play();
    }
    public void PlayGoldAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        GoldAudio.Play();
    }
    public void PlayLevelButAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        LevelButAudio.Play();
    }
    public void PlayLevelAudioClick()
    {
        if (IsCloseAudio)
        {
            return;
        }
        Level.Play();
    }
    /// <summary>
    /// Stops each source but does not set IsCloseAudio, so later Play...Click calls still make
    /// sound unless the flag is also set.
    /// </summary>
    public void CloseNight()
    {
        PlayerDeathAudio.Stop();
        TeammateJoinAudio.Stop();
        RocketLauncherAudio.Stop();
        ButtonAudio.Stop();
        GameWinAudio.Stop();
        BossFlashAudio.Stop();
        LoadTeammate.Stop();
        GoldAudio.Stop();
        LevelButAudio.Stop();
        Level.Stop();
    }
}
