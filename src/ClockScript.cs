using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ClockScript : MonoBehaviour
{
    /// <summary>
    /// Written every tick as hour, minute tens, minute units and phase, such as "7:05AM".
    /// </summary>
    [HideInInspector]
    public string actualtime = "7:00AM";

    private int Hour = 7;

    private int MinuteTens;

    private int MinuteUnits;

    private string Phase = "AM";

    [SerializeField]private TextMeshProUGUI ClockText;

    [SerializeField] private StudentScriptByCalbeTra[] allroutines;

    // Start is called before the first frame update
    void Start()
    {
        refreshclock();

        StartCoroutine("delay");
    }

    private void refreshclock()
    {
        // The carries run from minute units up to hours. A tick at 7:09 gives 7:10, a tick at
        // 11:59AM gives 12:00PM, and a tick at 12:59PM gives 1:00PM.
        if (MinuteUnits > 9)
        {
            MinuteTens++;
            MinuteUnits = 0;
        }
        if (MinuteTens > 5)
        {
            MinuteTens = 0;
            Hour++;
            MinuteUnits = 0;
            if (Hour == 12)
            {
                Phase = Phase == "AM" ? "PM" : "AM";
            }
        }
        if (Hour > 12)
        {
            Hour = 1;
            MinuteUnits = 0;
            MinuteTens = 0;
        }

        actualtime = Hour.ToString() + ":" + MinuteTens.ToString() + MinuteUnits.ToString() + Phase;
        ClockText.text = actualtime;

        // Every student routine is checked once per in-game minute, and also once at start.
        foreach (StudentScriptByCalbeTra x in allroutines)
        {
            x.CheckMondayWeekDestination1();
        }
    }
    private IEnumerator delay()
    {
        // Scaled time is used, so the debug time scale speeds the clock up too. 12 real seconds at
        // scale 1 is one in-game minute.
        yield return new WaitForSeconds(12);
        MinuteUnits++;
        refreshclock();

        // Each run starts the next one, so only one tick loop is active.
        StartCoroutine("delay");
    }
}
