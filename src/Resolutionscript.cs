/*
 * Escape toggles the panel; the flag starts false, so the first press always shows it.
 */
using UnityEngine;

public class Resolutionscript : MonoBehaviour
{
   public GameObject Panel;

   private bool visible = false;

    void Update()
    {
         if (Input.GetKeyDown(KeyCode.Escape))
        {
            visible = !visible;

            Panel.SetActive(visible);
        }
    }
    }
