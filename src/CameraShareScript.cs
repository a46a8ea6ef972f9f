/*
 * Each LateUpdate places the camera at the Player-tagged object's position minus the offset Dir.
 * The static State chooses how Dir and the tilt are driven: 1 uses a fixed start offset, 2 damps
 * toward Dir_1, and 3 or 4 use DOTween to move the helper transform pos toward Dir_2 or Dir_3 and
 * copy it back into Dir. Start sets per-layer cull distances.
 */
using UnityEngine;
using DG.Tweening;

public class CameraShareScript : MonoBehaviour
{

    private GameObject m_Player;
    private Vector3 velocity;
    float speed = .4f;

    /// <summary>
    /// Static, so it is shared by every instance and set from outside; only values 1 to 4 drive
    /// Dir.
    /// </summary>
    public static int State = 1;
    //State1跟随玩家 -5.8 -10    RotXStart
    //State2跟随敌人基地 -10.38(-10) -20  0  RotX   RotXWin
    public Vector3 Dir;
    //State3专注于基地-----------17.75  -10  |--------20.31 -20

    //Win  当玩家赢了的时候
    public Vector3 Dir_0;
    public Vector3 Dir_1;
    public Vector3 Dir_2;
    public Vector3 Dir_3;

    public float RotXStart;
    public float RotX;
    public float RotXWin;

    public bool IsMove;
    public bool IsMove1;

    public Transform pos;
    private void Awake()
    {

        TopOnManager.Instance.Init();
    }
    void OnApplicationPause(bool isPaused)
    {
    }//在你游戏切后台的是时候 会有相应的方法来让你做相应的操作 当你切回到游戏的时候也有方法来告诉你

    void Start()
    {
        Camera mainCamera = GetComponent<Camera>();
        // One entry per Unity layer. Entries left at zero fall back to the camera's far clip
        // plane, and both named layers must exist for the indexing to work.
        float[] distances = new float[32];
        distances[LayerMask.NameToLayer("Enemy")] = 35f;
        distances[LayerMask.NameToLayer("Teammate")] = 30f;
        mainCamera.layerCullDistances = distances;

    }

    // Update is called once per frame
    void Update()
    {
    }

    void LateUpdate()
    {
        if(State == 1)
        {
            // State 1 also clears the IsMove flags, so the next entry into state 3 or 4 seeds pos
            // again.
            transform.localEulerAngles= new Vector3(RotXStart, 0, 0);
            Dir = Dir_0;
            IsMove = false;
            IsMove1 = false;
        }
        else if (State == 2)
        {
            // Velocity carries over between frames; speed 0.4 is the smoothing time in seconds for
            // each axis.
            Dir.x = Mathf.SmoothDamp(Dir.x, Dir_1.x, ref velocity.x, speed);
            Dir.y = Mathf.SmoothDamp(Dir.y, Dir_1.y, ref velocity.y, speed);
            Dir.z = Mathf.SmoothDamp(Dir.z, Dir_1.z, ref velocity.z, speed);
        }
        else if(State == 3)
        {
            if (!IsMove)
            {
                // On the first frame in this state, pos starts from the current offset, so the
                // tween continues from where the camera already was.
                pos.position = Dir;
                IsMove = true;
            }
            transform.DOLocalRotate(new Vector3(RotX, 0, 0), 1f, RotateMode.Fast);
            pos.DOLocalMove(Dir_2, 1f, false);
            Dir = pos.position;
        }
        else if (State == 4)
        {
            if (!IsMove1)
            {
                pos.position = Dir;
                IsMove1 = true;
            }
            transform.DOLocalRotate(new Vector3(RotXWin, 0, 0), 1f, RotateMode.Fast);
            pos.DOLocalMove(Dir_3, 1f, false);
            Dir = pos.position;
        }

        // Until a Player-tagged object exists, the camera stays put and the lookup is retried
        // every frame.
        if (m_Player!=null)
        {
            transform.position = m_Player.transform.position -Dir;
        }
        else
        {
            m_Player = GameObject.FindWithTag("Player");
        }
    }
}
