/*
 * Trigger zone that starts a boss encounter when the player or a teammate enters it, then
 * deactivates itself so it fires only once while inactive. In level type 3 it locks the shared
 * joystick, opens boss progress, registers and reveals the boss, and raises the door. Otherwise it
 * switches the camera state, flags the battle as a boss fight, and freezes the player facing
 * forward.
 */
using DG.Tweening;
using UnityEngine;

public class BossPlane: MonoBehaviour
{
    Transform m_Player;

    private ETCJoystick moveJoystick;
    public GameObject Boss;
    public GameObject EffectBoss;
    public Transform Door;

    private void Start()
    {
        m_Player = GameObject.FindWithTag("Player").transform;
        moveJoystick = ETCInput.GetControlJoystick("moveJoystick");
    }

    private void Update()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player" || collider.tag == "Teammate")
        {
   
            if (BattleController.LevelType == 3)
            {
                BattleController._instance.moveJoystick.enabled = false;
                BossPanel.IsOpenProgress = true;
                BattleController._instance.EnemyList.Add(Boss);
                EffectBoss.SetActive(true);
                Boss.SetActive(true);
                Door.gameObject.SetActive(true);
                // Only the height changes: the door rises to y = 3 over one second while its x and
                // z stay where they are.
                Door.DOMove(new Vector3(Door.position.x, 3, Door.position.z), 1f);
            }
            else
            {
                CameraShareScript.State = 3;
                BattleController._instance.IsBoss = true;
                moveJoystick.enabled = false;
                m_Player = GameObject.FindWithTag("Player").transform;
                m_Player.GetComponent<PlayerController>().Idle = true;
                m_Player.localEulerAngles = new Vector3(0, 0, 0);
                m_Player.transform.Find("Pos").localEulerAngles = Vector3.zero;
            }
            gameObject.SetActive(false);
        }

    }
}
