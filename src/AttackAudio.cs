/*
 * Spawns a pooled one-shot gunshot sound. Spawn resets a 1.3-second lifetime and schedules
 * PlayAudio for 0.1 s later. Update counts that lifetime down and returns the object to
 * PoolControl once it runs out. AudioType picks which of the five sources plays.
 */
using UnityEngine;

public class AttackAudio : MonoBehaviour,IControl
{
    private float AudioDelete = 1.3f;//手枪音频持续1.3'
    /// <summary>
    /// 0是手枪，1是步枪
    /// </summary>
    public int AudioType;

    /// <summary>
    /// 0是手枪，1是步枪
    /// </summary>
    public AudioSource PistolAudio;
    public AudioSource RifleAudio;
    public AudioSource SniperRifleAudio;
    public AudioSource ShotgunAudio;
    public AudioSource MachineGunTowerAudio;

    /// <summary>
    /// The lifetime is reset here because a pooled object keeps its old, expired countdown from its
    /// previous use.
    /// </summary>
    public void Spawn()
    {
        AudioDelete = 1.3f;
        Invoke("PlayAudio",0.1f);
    }
    public void UnSpawn()
    {

    }

    public void DeleteSelf()
    {
        PoolControl.Instance.UnSpawn(gameObject);
    }
    void Awake()
    {
        // Needs AudioManager._instance to be set before this Awake runs.
        this.transform.SetParent(AudioManager._instance.transform);
    }
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // At 60 fps, 1.3 s lasts about 78 frames before DeleteSelf runs.
        AudioDelete -= Time.deltaTime;
        if(AudioDelete <= 0)
        {
            DeleteSelf();
        }
    }
    void PlayAudio()
    {
        // Muting is checked when the sound starts, not when the object spawns.
        if (AudioManager._instance.IsCloseAudio)
        {
            return;
        }
        // 0 pistol, 1 rifle, 2 sniper, 3 shotgun, 4 machine-gun tower; any other value plays
        // nothing.
        if (AudioType == 0)
        {
            PistolAudio.Play();
        }
        else if(AudioType == 1)
        {
            RifleAudio.Play();
        }
        else if (AudioType == 2)
        {
            SniperRifleAudio.Play();
        }
        else if (AudioType == 3)
        {
            ShotgunAudio.Play();
        }
        else if (AudioType == 4)
        {
            MachineGunTowerAudio.Play();
        }
    }
}
