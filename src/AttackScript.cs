/*
 * Lets the player kill an NPC at close range with a key press, choosing a stealth or front attack
 * by facing. Update measures distance and angle each frame and, on F, starts one of two coroutines
 * that freeze player control, disable the NPC's navigation, move the NPC onto KillSpot and
 * cross-fade paired animations. After the per-attack timer both blood emitters switch on, the NPC
 * becomes a ragdoll and player control returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.AI;
using UnityEngine.EventSystems;
using ControlFreak2;

public class AttackScript : MonoBehaviour
{
    public GameObject NpcBloodEmitter;
    public bool Alive = true;
    public bool CanKill;

    public bool BehindPlayer;

    public Transform Yandere;

    public Animation PlayerAnim;

    public Animation NpcAnim;

    public Transform KillSpot;

    public Collider PlayCol;

    public Collider NpcCol;

    public GameObject Player;

    public GameObject Npc;

    public float FrontAttackTimer;

    public float StealthAttackTimer;

    public string PlayerFront;

    public string NpcFront;

    public string PlayerStealth;

    public string NpcStealth;

    public Transform player_t;

    public Transform npc_t;

    public AudioSource ScreamSource;

    public AudioClip[] Screams;

    public AudioSource FrontSFX;

    public AudioSource StealthSFX;

    public Collider[] RagdollColliders;

    public Rigidbody[] RagdollRigidbodies;

    public float DistanceFromPlayer;

    public GameObject PlayerBloodEmitter;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator StealthAttack()
    {
        yield return new WaitForSeconds(0f);
        // Clearing Alive makes the Update check fail, so later F presses start no second attack on
        // this NPC.
        Alive = false;
        Debug.Log("Stealth!");
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;
        // The agent is disabled before the move so it no longer drives the NPC's position and the
        // jump to KillSpot holds.
        Npc.GetComponent<NavMeshAgent>().enabled = false;
        Npc.transform.position = KillSpot.position;
        PlayerAnim.CrossFade(PlayerStealth);
        StealthSFX.Play();
        NpcAnim.CrossFade(NpcStealth);
        yield return new WaitForSeconds(StealthAttackTimer);
        NpcBloodEmitter.gameObject.SetActive(true);
        PlayerBloodEmitter.gameObject.SetActive(true);
        BecomeRagdoll();
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
    }

    /// <summary>
    /// Hands the NPC body to physics: the Animation component stops posing the bones, every ragdoll
    /// collider is enabled and every ragdoll rigidbody turns non-kinematic so gravity and
    /// collisions move it.
    /// </summary>
    public void BecomeRagdoll()
    {
        NpcAnim.enabled = false;
        for(int j = 0; j < RagdollColliders.Length; j++)
        {
            RagdollColliders[j].enabled = true;
        }
        for(int j = 0; j < RagdollRigidbodies.Length; j++)
        {
            RagdollRigidbodies[j].isKinematic = false;
        }
    }

    IEnumerator FrontAttack()
    {
        yield return new WaitForSeconds(0f);
        Alive = false;
        Debug.Log("Front!");
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;
        Npc.GetComponent<NavMeshAgent>().enabled = false;
        Npc.transform.position = KillSpot.position;
        Player.transform.LookAt(npc_t.position);
        Npc.transform.LookAt(player_t.position);
        PlayerAnim.CrossFade(PlayerFront);
        NpcAnim.CrossFade(NpcFront);
        FrontSFX.Play();
        // Integer Random.Range excludes the upper bound, so with three clips the index is 0, 1 or
        // 2; Screams must hold at least one clip.
        ScreamSource.clip = Screams[Random.Range(0, Screams.Length)];
        ScreamSource.Play();
        yield return new WaitForSeconds(FrontAttackTimer);
        NpcBloodEmitter.gameObject.SetActive(true);
        PlayerBloodEmitter.gameObject.SetActive(true);
        BecomeRagdoll();
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        DistanceFromPlayer = Vector3.Distance(Npc.transform.position, Player.transform.position);
        // Kill range is 0.5 units between NPC and player; a distance of 0.4 sets CanKill, 0.6
        // clears it.
        if(DistanceFromPlayer > 0.5f)
        {
            CanKill = false;
        }
        else
        {
            CanKill = true;
        }
        // Counts as behind when the player lies within 45° of this object's backward direction.
        if(Vector3.Angle(-transform.forward, Yandere.position - transform.position) <= 45)
        {
            BehindPlayer = true;
        }
        else
        {
            BehindPlayer = false;
        }
        // GetKeyUp fires on the frame F is released, so holding the key starts nothing until it is
        // let go.
        if(CanKill && CF2Input.GetKeyUp(KeyCode.F) && Alive)
        {
            if(BehindPlayer)
            {
                StartCoroutine(StealthAttack());
            }
            else
            {
                StartCoroutine(FrontAttack());
            }
        }
    }
}
