/*
 * Drives a projectile that waits above the player, locks onto the nearest enemy within 10 units
 * and then flies to it along an arc. Each frame Update refreshes the target through UpdatePos,
 * launches once through Fire when a target first appears, and advances the flight through
 * UpdateArrow and SetNextStep while _isFiring is set. Fire fixes the heading, the start and end
 * heights and the horizontal distance that SetNextStep reads on every step. The flight ends by
 * turning on AntitankGrenadeEffect and deactivating this object: on arrival, on entering a layer-9
 * collider, or on staying in contact with a Ground-tagged collider.
 */
using DG.Tweening;
using UnityEngine;

public class AntitankGrenadeSkill : MonoBehaviour
{
    public GameObject AntitankGrenadeEffect;
    public Transform ParentObj;
    private bool IsBlast;
    public Transform AttackTarget;
    public MeshRenderer mesh;
    public GameObject Effetc;
    /// <summary>
    /// Search radius for UpdatePos: only an enemy closer than this many units becomes AttackTarget.
    /// </summary>
    private float AttackNumber = 10;
    private bool IsStart;
    public float rotateX = 45f;
    public float speed = 10f;
    public float height = 10f;
    private Vector3 _startPos;
    private Vector3 _stopPos;
    private Vector3 _curPos;
    private float _angleToStop;
    private float _startHeight;
    private float _stopHeight;
    private bool _isFiring = false;
    private float _totalDistance;
    private float _curDistance;
    private Vector3 _curRotation;
    public bool IsGround;
    void Start()
    {
        // Parks the launcher 5 units up, above the player's ground position, before any target is
        // found.
        ParentObj.transform.position=new Vector3(BattleController._instance.m_Player.transform.position.x,5, BattleController._instance.m_Player.transform.position.z); 
    }

    // Update is called once per frame
    void Update()
    {
        // Destroy takes effect at the end of the frame, so the return stops the rest of this frame
        // from running on a finished battle.
        if (BattleController._instance.IsWin || BattleController._instance.IsFail)
        {
            Destroy(this.gameObject);
            return;
        }
        UpdatePos();
        // IsStart latches the launch so Fire runs once; later frames only advance the flight
        // through UpdateArrow.
        if (IsStart == false && AttackTarget!=null)
        {
            Fire(ParentObj.position, AttackTarget.position);
            IsStart = true;
        }
        if (AttackTarget != null)
        {
            Effetc.SetActive(true);
            mesh.enabled = true;
            _stopPos = AttackTarget.position;
        }
        else
        {
            Effetc.SetActive(false);
          // Without a target the launcher keeps trailing the player at height 5 with a short tween
          // each frame.
          var  temp = BattleController._instance.m_Player.transform.position;
            temp.y = 5;
            ParentObj.DOMove(temp,0.1f);
        }

        if (_isFiring)//开始发射
        {
            UpdateArrow();
        }
    }
    private void OnTriggerEnter(Collider collider)
    {
        
        if (collider.gameObject.layer==9)
        {
            AntitankGrenadeEffect.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }


    public void Fire(Vector3 start, Vector3 stop)
    {
        _startPos = start;
        _stopPos = stop;

        _angleToStop = GetAngleToStop(start, stop);
        _startHeight = start.y;
        _stopHeight = stop.y;
        _curDistance = 0;
        Vector3 v = _stopPos - _startPos;
        // Only the horizontal span is measured, because SetNextStep advances _curDistance in the
        // x-z plane and derives the height from it.
        _totalDistance = Mathf.Sqrt(v.x * v.x + v.z * v.z);

        ParentObj.position = start;
        _curPos = start;
        Vector3 tr = ParentObj.eulerAngles;
        if (rotateX > 0)
            tr.x = -rotateX;
        tr.y = _angleToStop;
        ParentObj.eulerAngles = tr;
        _curRotation = tr;
        _isFiring = true;
    }

    /// <summary>
    /// Returns the yaw in degrees, measured from +z toward +x, that points from startPos to
    /// stopPos. Exact axis cases return fixed values; dx=0 with dz&gt;0 falls through every branch
    /// and yields Atan(0)=0. Example: dx=1, dz=-1 gives Atan(-1) = -45, plus 180 = 135.
    /// </summary>
    private float GetAngleToStop(Vector3 startPos, Vector3 stopPos)
    {
        stopPos.x -= startPos.x;
        stopPos.z -= startPos.z;

        float addValue = 0;
        if (stopPos.x == 0 && stopPos.z == 0)
        {
            return 0;
        }
        else if (stopPos.x > 0 && stopPos.z > 0)
        {
            addValue = 0;
        }
        else if (stopPos.x > 0 && stopPos.z == 0)
        {
            return 90;
        }
        else if (stopPos.x > 0 && stopPos.z < 0)
        {
            addValue = 180;
        }
        else if (stopPos.x == 0 && stopPos.z < 0)
        {
            return 180;
        }
        else if (stopPos.x < 0 && stopPos.z < 0)
        {
            addValue = -180;
        }
        else if (stopPos.x < 0 && stopPos.z == 0)
        {
            return -90;
        }
        else if (stopPos.x < 0 && stopPos.z > 0)
        {
            addValue = 0;
        }
        return Mathf.Atan(stopPos.x / stopPos.z) * Mathf.Rad2Deg + addValue;
    }

    private void SetNextStep()
    {
        // Sine and cosine of the yaw split each step into x and z parts, so the step length in the
        // plane equals dis.
        float s = Mathf.Sin(_angleToStop * Mathf.Deg2Rad);
        float c = Mathf.Cos(_angleToStop * Mathf.Deg2Rad);

        // Updating x and z pos
        float dis = speed * Time.deltaTime;
        _curPos.x += s * dis;
        _curPos.z += c * dis;
        _curDistance += dis;

        // Calculating y pos
        float k = -1f;
        float b = _totalDistance;
        float index = _totalDistance / 2;
        // With T = _totalDistance this simplifies to a = 4*height/T², so a*(-x² + T*x) is zero at
        // both ends and equals height at the midpoint. Example: T = 20 and height = 10 give a =
        // 0.1, and at x = 10 the bump is 0.1*(-100+200) = 10.
        float a = 1 / (-index * (index - _totalDistance) / height);

        float d = _curDistance / _totalDistance;
        // Straight-line blend from the start height to the stop height by the fraction travelled;
        // the arc is added on top of it.
        float value = d * (_stopHeight - _startHeight) + _startHeight;

        value += a * (k * (_curDistance * _curDistance) + b * _curDistance);
        _curPos.y = value;

        // Change position
        ParentObj.position = _curPos;

        if (rotateX > 0)
        {
            // Pitch runs from -rotateX at d=0 through 0 at the midpoint to +rotateX at d=1,
            // turning the nose from climbing to descending.
            _curRotation.x = -rotateX * (1f + (-2f * d));
            ParentObj.eulerAngles = _curRotation;
        }
    }

    private bool IsArrived()
    {
        // Arrival is judged by distance travelled rather than by position, so the last step can
        // pass the end point by up to one frame's movement.
        return _curDistance >= _totalDistance;
    }

    private void UpdateArrow()
    {
        SetNextStep();
        if (IsArrived())
        {
            _isFiring = false;
            AntitankGrenadeEffect.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag=="Ground")
        {
            
            _isFiring = false;
            AntitankGrenadeEffect.SetActive(true);
            this.gameObject.SetActive(false);
            IsGround = true;
        }
    }

    /// <summary>
    /// Sets AttackTarget to the nearest enemy only when that enemy is within AttackNumber. If the
    /// nearest is farther away, no enemy can be in range, and the previous target is left
    /// unchanged. Destroyed entries compare equal to null in Unity and are skipped.
    /// </summary>
    private void UpdatePos()
    {
        if (BattleController._instance.EnemyList == null)
        {
            return;
        }

        float minSqrDistance = Mathf.Infinity;
        for (int i = 0; i < BattleController._instance.EnemyList.Count; i++)
        {

            if (BattleController._instance.EnemyList[i] != null)
            {
                Vector3 diff = BattleController._instance.EnemyList[i].transform.position - transform.position;
                float sqrDistance = diff.sqrMagnitude; //得到实际值 
                if (sqrDistance < minSqrDistance)
                {

                    if (Vector3.Distance(BattleController._instance.EnemyList[i].transform.position, transform.position) < AttackNumber)
                    {
                        AttackTarget = BattleController._instance.EnemyList[i].transform;

                    }
                    minSqrDistance = sqrDistance;
                }
            }

        }
    }
}
