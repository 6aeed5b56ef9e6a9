/*
 * Lets the player pick up one weapon with E and drop it with R, switching it between a physics
 * object and a held item that plays a fist pose on the hand.
 */
using ControlFreak2;
using UnityEngine;

public class WeaponPickUp : MonoBehaviour
{
    public GameObject weapon;

    public Transform hand;

    public GameObject HandItemPosition;

    public Rigidbody WeaponRB;

    public AudioSource WeaponPickUpSound;

    public Animation PlayerAnim;

    public Transform MyHand;

    public Collider weaponcollider;

    private bool holdingWeapon = false;

    void Update()
    {
        if(CF2Input.GetKeyDown(KeyCode.E))
        {
            if (holdingWeapon == false)
            {
                weapon.transform.position = HandItemPosition.transform.position;
                weapon.transform.rotation = HandItemPosition.transform.rotation;

                // Parented alongside the hand marker, so the weapon follows the hand bone after
                // being placed on it.
                weapon.transform.parent = HandItemPosition.transform.parent;

                WeaponPickUpSound.Play();

                // The higher layer plus the hand mixing transform limit the fist pose to the
                // hand's bones, blended over the body animation.
                PlayerAnim["f02_fist_00"].layer = 5;
                PlayerAnim["f02_fist_00"].AddMixingTransform(MyHand);


                PlayerAnim.Blend("f02_fist_00");

                WeaponRB.isKinematic = true;

                weaponcollider.enabled = false;

                holdingWeapon = true;

                // Leaving now stops an R press in the same frame from dropping the weapon just
                // picked up.
                return;
            }
        }

        if (CF2Input.GetKeyDown(KeyCode.R))
        {
            if (holdingWeapon == true)
            {

                weapon.transform.parent = null;
                weapon.transform.position = HandItemPosition.transform.position;
                weapon.transform.rotation = HandItemPosition.transform.rotation;

                WeaponRB.isKinematic = false;

                weaponcollider.enabled = true;

                holdingWeapon = false;

                PlayerAnim.Stop("f02_fist_00");

            }
        }
    }
}
