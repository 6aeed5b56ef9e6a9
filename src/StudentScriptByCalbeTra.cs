/*
 * Drives a student NPC's animation and movement from its info asset and a clock. Start caches the
 * NavMeshAgent and Animation and picks walk, idle and run clip names from gender and personality.
 * Each frame Update chooses a clip from the agent's speed and whether a custom action is set. It
 * then checks the schedule, which matches the clock's time string and the student's ID to send the
 * agent to one of targetpositions and possibly set an action clip.
 */
using UnityEngine;
using UnityEngine.AI;

public class StudentScriptByCalbeTra : MonoBehaviour
{
    /// <summary>
    /// Clock.actualtime is read every frame and compared as exact text such as "7:00AM".
    /// </summary>
    [SerializeField] private ClockScript Clock;
    [SerializeField] private studentsinfo myinfo;
    /// <summary>
    /// Indexed by schedule slot; ID 0 uses slots 0 to 4, so its array needs at least five
    /// transforms.
    /// </summary>
    [SerializeField] private Transform[] targetpositions;
    private float navmeshvelocity;
    private float targetrotation;

    private string WalkAnimationName;
    private string IdleAnimationName;
    private string RunAnimationName;
    private string CustomActionAnimation;
    private bool Action;

    private Animation myanimation;
    private NavMeshAgent agent;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        myanimation = GetComponent<Animation>();
        mypersona();
    }

    /// <summary>
    /// Fills the clip names from imafemale and mypersonality; female clips carry the f02_ prefix
    /// and share one sprint, male clips share run_00. A personality with no case in the chosen
    /// switch leaves the names unset.
    /// </summary>
    void mypersona()
    {
       //for girls,

       if(myinfo.imafemale)
       {
        switch(myinfo.mypersonality)
        {
            case studentsinfo.personality.chillpersona:
            {
            WalkAnimationName = "f02_walkChill_00";
            IdleAnimationName = "f02_idleChill_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.girlypersona_female_only:
            {
            WalkAnimationName = "f02_newWalk_00";
            IdleAnimationName = "f02_idleShort_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.aggressivepersona:
            {
            WalkAnimationName = "f02_walkAggressive_00";
            IdleAnimationName = "f02_idleAggressive_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.confidentpersona_female_only:
            {
            WalkAnimationName = "f02_walkConfident_01";
            IdleAnimationName = "f02_idleConfident_01";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.shypersona_female_only:
            {
            WalkAnimationName = "f02_walkShy_00";
            IdleAnimationName = "f02_idleShy_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.extrovertedpersona_female_only:
            {
            WalkAnimationName = "f02_walkCouncilCasual_00";
            IdleAnimationName = "f02_idleCouncilCasual_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.elegantpersona_female_only:
            {
            WalkAnimationName = "f02_walkGraceful_00";
            IdleAnimationName = "f02_idleGraceful_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.strictpersona_female_only:
            {
            WalkAnimationName = "f02_walkCouncilStrict_00";
            IdleAnimationName = "f02_idleCouncilStrict_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.livelypersona_female_only:
            {
            WalkAnimationName = "f02_walkLively_00";
            IdleAnimationName = "f02_idleLively_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
            case studentsinfo.personality.phoneaddictionpersona:
            {
            WalkAnimationName = "f02_phoneWalk_00";
            IdleAnimationName = "f02_phoneIdle_00";
            RunAnimationName = "f02_newSprint_00";
            break;
            }
        }
       }
       else
       {
        switch(myinfo.mypersonality)
        {
        case studentsinfo.personality.chillpersona:
        {
            WalkAnimationName = "walkChill_00";
            IdleAnimationName = "idleChill_00";
            RunAnimationName = "run_00";
            break;
        }
        case studentsinfo.personality.aggressivepersona:
        {
            WalkAnimationName = "walkTough_00";
            IdleAnimationName = "idle_10";
            RunAnimationName = "run_00";
            break;
        }
        case studentsinfo.personality.phoneaddictionpersona:
        {
            WalkAnimationName = "phoneWalk_00";
            IdleAnimationName = "phoneIdle_00";
            RunAnimationName = "run_00";
            break;
        }
        }
       }
    }

    // Update is called once per frame
    void Update()
    {
        // Speed bands: above 0 but under 1 plays the walk clip at once, 1 or more cross-fades to
        // run, exactly 0 counts as stopped; 0.8 walks, 2.5 runs.
        navmeshvelocity = agent.velocity.magnitude;

        if(navmeshvelocity > 0)
        {
            if(navmeshvelocity < 1)
            {
                myanimation.Play(WalkAnimationName);
            }
            else
            {
                myanimation.CrossFade(RunAnimationName);
            }
        }
        else
        {
            if(Action == false)
            {
                myanimation.CrossFade(IdleAnimationName);
                // While idle the yaw is set to targetrotation each frame, keeping pitch and roll.
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, targetrotation, transform.localEulerAngles.z);
            }
            else
            {
                // Once a schedule entry sets Action, a stopped student plays CustomActionAnimation
                // in place of idle.
                myanimation.CrossFade(CustomActionAnimation);
            }
        }
        // Runs every frame, so a matching time reassigns the same destination on each frame the
        // clock shows it.
        CheckMondayWeekDestination1();
    } 

    public void CheckMondayWeekDestination1()
    {
        // Both ID 0 and ID 1 head to slot 0 at 7:00AM; IDs without a case fall to default and keep
        // their current destination.
        if(Clock.actualtime == "7:00AM") //For 7AM
        {
            switch(myinfo.ID)
            {
                default:
                {
                    break;
                }
                case 0:
                {
                    agent.destination = targetpositions[0].position;
                    break;
                }
                case 1:
                {
                    agent.destination = targetpositions[0].position;
                    break;
                }
            }
        }

        // From 7:02AM only ID 0 has entries, moving through slots 1 to 4 and alternating between a
        // talking clip and a short idle clip.
        if(Clock.actualtime == "7:02AM") //For 7:02
        {
            switch(myinfo.ID)
            {
                default:
                {
                    break;
                }
                case 0:
                {
                    agent.destination = targetpositions[1].position;
                    // Action is set together with its clip name, so the stopped state has a named
                    // clip to cross-fade to.
                    Action = true;
                    CustomActionAnimation = "f02_talking_00";
                    break;
                }
            }
        }

        if(Clock.actualtime == "7:45AM") //For 7:45
        {
            switch(myinfo.ID)
            {
                default:
                {
                    break;
                }
                case 0:
                {
                    agent.destination = targetpositions[2].position;
                    Action = true;
                    CustomActionAnimation = "f02_idleShort_01";
                    break;
                }
            }
        }

        if(Clock.actualtime == "11:00AM") //For 11:00
        {
            switch(myinfo.ID)
            {
                default:
                {
                    break;
                }
                case 0:
                {
                    agent.destination = targetpositions[3].position;
                    Action = true;
                    CustomActionAnimation = "f02_talking_00";
                    break;
                }
            }
        }

        // This is the last entry; after it the destination and action stay at slot 4 and its clip.
        if(Clock.actualtime == "1:00PM") //For 1PM
        {
            switch(myinfo.ID)
            {
                default:
                {
                    break;
                }
                case 0:
                {
                    agent.destination = targetpositions[4].position;
                    Action = true;
                    CustomActionAnimation = "f02_idleShort_01";
                    break;
                }
            }
        }

    }



}
