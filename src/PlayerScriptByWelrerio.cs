using UnityEngine;
using ControlFreak2;

/// <summary>
/// Third-person mover: input is turned relative to mainCamera, the body turns toward it and then
/// moves along its own forward. Needs a CharacterController and an Animation on the same object.
/// </summary>
public class PlayerScriptByWelrerio : MonoBehaviour {

    #region //Variables//

    //Variables for movement
    public bool ICanMove = true;

    [Space]

    public float WalkSpeed = 1;
    public float SprintSpeed = 5.5F;

    [Space]
    // I think thats is self explanatory...look at it, it might look scary but it isnt
    public string IdleAnim = "f02_idleShort_00"; 
    public string WalkAnim = "f02_newWalk_00";
    public string SprintAnim = "f02_newSprint_00";

    public bool IsRunning;

    public bool IsHoldingWeapon;

    public bool IsHoldingKnife;

    public bool IsHoldingUmbrella;

    [Space]

    public string CrouchIdleAnim;

    public string CrouchWalkAnim;

    public string CrouchSprintAnim;

    [Space]

    //Main camera for player movement relating to the camera
    public Camera mainCamera;

    //Variables
    private CharacterController controller;

    private Animation animations;

    private Vector3 targetDirection;

    private Quaternion targetRotation;

    #endregion
    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
        animations = GetComponent<Animation>();
    }

    public void Update()
    {
        /////FOR DEBUGING////
        //Increase how fast the game runs by 1 on keypress +
        if (CF2Input.GetKeyDown("="))
        {
            // Time scale only steps by whole units, so starting from 1 it stays between 1 and 9.
            if (Time.timeScale < 9f)
            {
                Time.timeScale += 1f;
            }
         }

       /////FOR DEBUGING////
       //deccrease how fast the game runs by 1 on keypress -
       if (CF2Input.GetKeyDown("-"))
       {
         if (Time.timeScale > 1f)
         {
             Time.timeScale -= 1f;
         }
       }

        /////FOR DEBUGING////
        //Reset the player back to world origin if it falls down
        if (transform.position.y < -5)
        {
            transform.position = Vector3.zero;
        }

        //Enable to sprint
        IsRunning = ICanMove && CF2Input.GetKey(KeyCode.LeftShift);

        if (ICanMove)
        {
            //include gravity
            controller.Move(Physics.gravity * 0.1F);

            //Get the keyboard input
            float ver = CF2Input.GetAxisRaw("Vertical");
            float hor = CF2Input.GetAxisRaw("Horizontal");

            //received input means set direction towards there
            if (mainCamera.orthographic)
            {
                targetDirection = new Vector3(hor, 0, ver);
            }
            else
            {
                //Grab the forward and right direction of the camera
                //dont forget projecting on y-plane so that it is (x,0) not (x,y)
                //normalized to unit length
                Vector3 forward = mainCamera.transform.TransformDirection(Vector3.forward);
                // The camera's pitch is dropped so a tilted camera does not slow or lift the walk.
                forward.y = 0;
                forward = forward.normalized;

                // This turns forward 90° clockwise about y. For example, forward (0,0,1) gives
                // right (1,0,0).
                Vector3 right = new Vector3(forward.z, 0, -forward.x);

                //then get that to determine the direction, (0,0) if nothing is pressed, either of +-1 each x axis if pressed...resulting in 8 directions
                targetDirection = hor * right + ver * forward;
            }

            //Apply any direction
            if (targetDirection != Vector3.zero)
            {
                //get the look rotation of the player by getting the forward direction
                targetRotation = Quaternion.LookRotation(targetDirection);

                //lerping the most simple way, just take delta time and a set value to "rotate" to the look rotation
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 10);
            }
            else
            {
                targetRotation = new Quaternion(0, 0, 0, 0);
            }

            //Used to determine which animation will play
            if (ver != 0 || hor != 0)
            {
                animations.CrossFade(IsRunning ? SprintAnim : WalkAnim);

                // The player moves along the facing, not targetDirection, so a sharp turn curves.
                // Diagonals are not faster even though targetDirection is longer there.
                controller.Move(transform.forward * Time.deltaTime * (IsRunning ? SprintSpeed : WalkSpeed));
            }
            else
            {
                animations.CrossFade(IdleAnim);
            }
        }
        else
        {
            //sit still if it cannot move
            animations.CrossFade(IdleAnim);
        }
    }
}
