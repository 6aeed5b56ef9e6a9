/*
 * Drives a NavMeshAgent toward a destination, taking speed and animation from the Walk and Run
 * flags, and snaps the character onto the destination's pose once close. The agent's target is set
 * once in Start, while Update re-measures the distance every frame to choose between moving and
 * arriving.
 */
using UnityEngine;
using UnityEngine.AI;

public class StudentPathfinding: MonoBehaviour
{
    [Space]
    [Header("Add a NavMeshAgent Component to your npc and drag your npc here")]
    public NavMeshAgent NpcAgent;

    [Space]
    [Header("The destination your npc will go")]
    public Transform Destination;

    [Space]
    [Header("Add an animation com. to your npc and drag here")]
    public Animation NpcAnimation;
    [Space]
    [Header("Npc's movement animations")]
    public string NpcWalkAnim;
    [Space]
    public string NpcRunAnim;

    [Space]
    [Header("Determines how fast your Npc will walk")]
    public float WalkSpeed = 1f;

    [Space]
    [Header("Determines how fast your Npc will run")]
    public float RunSpeed = 4f;

    [Space]
    [Header("Destination reach-related")]
    public bool AtDestination;
    public string InDestinationAnim;
    public float DistanceFromDestination;

    [Space]
    [Header("Bools that decide whether or not your npc will walk or run to destination")]
    public bool Walk;
    [Space]
    [Header("Bools that decide whether or not your npc will walk or run to destination")]
    public bool Run;




    // Start is called before the first frame update
    void Start()
    {
        if (NpcAgent == null)
        {
            Debug.LogError("This npc doesn't have a navmeshagent component! please attach one to it.");
            return;
        }
        // Taken as a one-time snapshot, so moving the Destination later does not re-route the
        // agent.
        NpcAgent.destination = Destination.position;
    }

    // Update is called once per frame
    void Update()
    {
        DistanceFromDestination = Vector3.Distance(transform.position, Destination.position);

        // At 0.5 or less nothing runs, which is what stops this logic after the snap below brings
        // the distance to zero.
        if(DistanceFromDestination > 0.5f)
        {
            AtDestination = false;

            if (Walk == true)
            {
                NpcAgent.speed = WalkSpeed;
                NpcAnimation.CrossFade(NpcWalkAnim);
            }

            // Checked after Walk, so if both flags are set the run speed and animation win.
            if (Run == true)
            {
                NpcAgent.speed = RunSpeed;
                NpcAnimation.CrossFade(NpcRunAnim);
            }

            // Only distances between 0.5 and 1 reach here; e.g. 0.8 triggers the snap, and
            // clearing both flags stops the move animations from being replayed.
            if(DistanceFromDestination <= 1f)
            {
                Walk = false;
                Run = false;
                AtDestination = true;
                NpcAnimation.CrossFade(InDestinationAnim);
                transform.position = Destination.transform.position;
                transform.rotation = Destination.transform.rotation;
            }
        }   
    }
}
