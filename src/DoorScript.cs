/*
 * Opens and closes a door by turning it about its local Y axis when the player stands in its
 * trigger and presses E. Trigger enter and exit track range and create or remove a floating
 * prompt, and Update picks the open or close coroutine from isOpen, which changes only once a
 * swing completes.
 */
using System.Collections;
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    public bool isOpen = false;
    public float openAngle; // Door rotation angle when open
    public float closeAngle = 0f; // Door rotation angle when closed
    public float openSpeed; // Speed at which the door opens and closes
    public GameObject promptPrefab; // Prefab for the interaction prompt

    private GameObject prompt; // Instance of the interaction prompt
    private bool isInRange = false; // Track if the player is in range for interaction

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInRange = true;
            ShowPrompt();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInRange = false;
            HidePrompt();
        }
    }

    private void Update()
    {
        if (isInRange && Input.GetKeyDown(KeyCode.E))
        {
            if (isOpen)
            {
                StartCoroutine(CloseDoor());
            }
            else
            {
                StartCoroutine(OpenDoor());
            }
        }
    }

    private IEnumerator OpenDoor()
    {
        float currentAngle = transform.localEulerAngles.y;

        // LerpAngle moves the fraction openSpeed*deltaTime of the remaining gap each frame;
        // openSpeed 5 at 0.02 s gives 0.1, so 0 toward 90 goes 9, then 17.1, and so on. The loop
        // ends within 0.1 degrees, and DeltaAngle measures across the 0/360 wrap.
        while (Mathf.Abs(Mathf.DeltaAngle(currentAngle, openAngle)) > 0.1f)
        {
            currentAngle = Mathf.LerpAngle(currentAngle, openAngle, openSpeed * Time.deltaTime);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, currentAngle, transform.localEulerAngles.z);
            yield return null;
        }

        isOpen = true;
    }

    private IEnumerator CloseDoor()
    {
        float currentAngle = transform.localEulerAngles.y;

        while (Mathf.Abs(Mathf.DeltaAngle(currentAngle, closeAngle)) > 0.1f)
        {
            currentAngle = Mathf.LerpAngle(currentAngle, closeAngle, openSpeed * Time.deltaTime);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, currentAngle, transform.localEulerAngles.z);
            yield return null;
        }

        isOpen = false;
    }

    private void ShowPrompt()
    {
        // The prompt spawns 2 units above the door and is parented to it; after Destroy, Unity's
        // null check treats it as missing, so the next entry makes a new one.
        if (prompt == null)
        {
            prompt = Instantiate(promptPrefab, transform.position + Vector3.up * 2f, Quaternion.identity);
            prompt.transform.SetParent(transform);
        }
    }

    private void HidePrompt()
    {
        if (prompt != null)
        {
            Destroy(prompt);
        }
    }
}
