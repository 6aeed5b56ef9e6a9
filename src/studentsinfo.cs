/*
 * Asset holding per-student data, created from the Create menu as "mystudentinfo" and read by the
 * student script.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "student", menuName = "mystudentinfo")]
public class studentsinfo : ScriptableObject
{
    /// <summary>
    /// Matched against the schedule's switch cases, where only 0 and 1 have entries.
    /// </summary>
    public int ID;
    public AudioClip[] voicelines;
    
    public enum personality
    {
        chillpersona,
        girlypersona_female_only,
        aggressivepersona,
        shypersona_female_only,
        confidentpersona_female_only,
        extrovertedpersona_female_only,
        elegantpersona_female_only,
        strictpersona_female_only,
        dramaticpersona_female_only,
        livelypersona_female_only,
        phoneaddictionpersona
    }
    public personality mypersonality;

    public enum type
    {
        rival,
        teacher,
        student,
        senpai
    }
    public type studenttype;

    public AnimationClip[] routineaction;

    /// <summary>
    /// Selects the female or male personality switch when clip names are picked.
    /// </summary>
    public bool imafemale;
}
