/*
 * Turns a 0–100 sanity value into visual feedback: a darkening vignette, a hunched spine with
 * lowered arms, a twitching head and a swapped face texture. Update maps the value to tiered
 * angles and vignette alpha and shows it as a percentage; LateUpdate then writes those angles onto
 * the bones so they override the animated pose. A looping coroutine produces the head twitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
public class sanity : MonoBehaviour
{
    public RawImage vignetteUI;

    private float transparency;

    [SerializeField] private Transform spine;

    [SerializeField] private Transform leftarm;

    [SerializeField] private Transform rightarm;

    [SerializeField] private Transform head;

    private float spinerotation;

    private float armsrotation;

    private float twitch;

    public int sanitynumber;

    public TextMeshProUGUI sanityindicator;

    public PlayerScriptByWelrerio mymovement;

    public sanity Sanity;

    public Texture normalface;

    public Texture lowsanotyface;

    public Material headmaterial;

    void Start()
    {
        // Overrides any inspector value, so every run starts at full sanity.
        sanitynumber = 100;
        StartCoroutine("facetwitch");
        
    }
    void Update()
    {
       sanityreturn();

       spinereturn();

       armsrotationreturn();

        sanitynumber = Mathf.Clamp(sanitynumber, 0, 100);

        sanityindicator.text = sanitynumber.ToString() + "%";

        vignetteUI.color = new Color(0, 0, 0, transparency);
        
    }

    void LateUpdate()
    {
        // Bone overrides apply only while the movement script is enabled; the arms are mirrored by
        // negating the Z angle.
        if(sanitynumber <= 90 && mymovement.enabled == true)
        {
             spine.transform.localRotation = Quaternion.Euler(spinerotation, 0, 0);
        
             leftarm.transform.localRotation = Quaternion.Euler(0, 0, armsrotation);

             rightarm.transform.localRotation = Quaternion.Euler(0,0, -armsrotation);
        }

        if (sanitynumber <= 40)
        {
             head.transform.localRotation = Quaternion.Euler(0, 0, twitch);
    
        }

        // Any value below 100 shows the low-sanity face, not just the lower tiers.
        if (sanitynumber < 100)
        {
            headmaterial.SetTexture("_MainTex", lowsanotyface);
        }
        else {  headmaterial.SetTexture("_MainTex", normalface);}

    }



    private float sanityreturn()
    {
        // Checks run from loosest to tightest and each match overwrites, so the lowest threshold
        // at or above the value wins; e.g. 35 matches 40 but not 20, giving alpha 0.6686275.
        // Update ignores the return value and reads the field.
        if (sanitynumber <= 100)
        {
            transparency = 0;
        }
        if (sanitynumber <= 80)
        {
            transparency = 74f/255;
        }
        if (sanitynumber <= 60)
        {
            transparency = 105f/255;
        }
        if (sanitynumber <= 40)
        {
            transparency = 0.6686275f;
        }
        if (sanitynumber <= 20)
        {
            transparency = 0.8686275f; 
        }
        if (sanitynumber <= 10)
        {
            transparency = 1; 
        }
        return transparency;
    }
    private float spinereturn()
    {
        if (sanitynumber <= 100)
        {
            spinerotation = 0; 
        }
        if (sanitynumber <= 80)
        {
            spinerotation = 5; 
        }
        if (sanitynumber <= 60)
        {
            spinerotation = 10; 
        }
        if (sanitynumber <= 40)
        {
            spinerotation = 15; 
        }
        if (sanitynumber <= 20)
        {
            spinerotation = 20; 
        }
        if (sanitynumber <= 10)
        {
            spinerotation = 25; 
        }
        return spinerotation;
    }
    private float armsrotationreturn()
    {
        // No branch covers values above 80, so the angle keeps its previous value there, 0 until
        // sanity first drops to 80.
        if (sanitynumber <= 80)
        {
            armsrotation = 70; 
        }
        if (sanitynumber <= 60)
        {
            armsrotation = 65; 
        }
        if (sanitynumber <= 40)
        {
            armsrotation = 60; 
        }
        if (sanitynumber <= 20)
        {
            armsrotation = 55; 
        }
        if (sanitynumber <= 10)
        {
            armsrotation = 55; 
        }
        return armsrotation;
    }

    private IEnumerator facetwitch()
    {
        // Shows a random head angle for 0.05 s, rests for 0.2 s, then restarts itself, so about
        // four twitches per scaled second; they are visible only at 40 or below.
        twitch = Random.Range(44.03f, -44.03f);
        yield return new WaitForSeconds(0.05f);
        twitch = 0;
        yield return new WaitForSeconds(0.2f);
        twitch = 0;
        StartCoroutine("facetwitch");
    }
}
