/*
 * Checks the edges that JobTests relies on: every clock carry over eighteen hours, the upper and
 * lower bound of each sanity band, the attack's reach and behind checks, timetable entries that
 * fire only on their exact time and ID, and a door prompt made again after removal. Each test
 * builds its own SchoolScene and drives it with the same Run commands.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>The rules the jobs rest on: their branches and edges.</summary>
public class RuleTests
{
    readonly SchoolScene scene = new SchoolScene();

    [Fact]
    public void ClockCarriesMinutesIntoHoursAndSwitchesPhaseAtTwelve()
    {
        for (int i = 0; i < 8; i++) scene.Run("Equals");
        var shown = new List<string>();
        // Collects each new clock text at scale 9 until 1082 are seen. Starting from 7:00AM, that
        // spans 1081 minutes (18 hours and one minute) and ends at 1:01AM.
        while (shown.Count < 18 * 60 + 2)
        {
            scene.Run("x1");
            if (shown.Count == 0 || shown[^1] != scene.ClockText.text) shown.Add(scene.ClockText.text);
        }
        Assert.Equal("1:01AM", shown[^1]);
        // Each pair must be neighbours in the list, so no minute is skipped or repeated at an hour
        // carry, the 09 to 10 step, noon, 12:59 to 1:00 or midnight.
        Assert.Equal(shown.IndexOf("7:59AM") + 1, shown.IndexOf("8:00AM"));
        Assert.Equal(shown.IndexOf("7:09AM") + 1, shown.IndexOf("7:10AM"));
        Assert.Equal(shown.IndexOf("11:59AM") + 1, shown.IndexOf("12:00PM"));
        Assert.Equal(shown.IndexOf("12:59PM") + 1, shown.IndexOf("1:00PM"));
        Assert.Equal(shown.IndexOf("11:59PM") + 1, shown.IndexOf("12:00AM"));
    }

    [Fact]
    public void SanityBandsLastMatchWinsAndArmsKeepTheirLastAngleAbove80()
    {
        var spine = scene.Player.transform.GetChild(0);
        var leftArm = spine.GetChild(1);
        // The pairs give the top and bottom of each band. For example, 80 and 61 both give alpha
        // 74/255, lean 5 and arms 70, while 60 moves to 105/255, 10 and 65. From 10 down to -5 the
        // values stay at 1, 25 and 55.
        var bands = new (int sanity, float alpha, float lean, float arms)[]
        {
            (81, 0, 0, 0), (80, 74f / 255, 5, 70), (61, 74f / 255, 5, 70), (60, 105f / 255, 10, 65),
            (41, 105f / 255, 10, 65), (40, 0.6686275f, 15, 60), (21, 0.6686275f, 15, 60), (20, 0.8686275f, 20, 55),
            (11, 0.8686275f, 20, 55), (10, 1, 25, 55), (-5, 1, 25, 55),
        };
        scene.Run("x1");
        foreach (var band in bands)
        {
            scene.Run("sanity " + band.sanity);
            Assert.Equal(band.alpha, scene.Sanity.vignetteUI.color.a, 5);
            if (band.sanity <= 90) Assert.Equal(band.lean, spine.localEulerAngles.x, 3);
            if (band.sanity <= 90) Assert.Equal(band.arms, leftArm.localEulerAngles.z, 3);
        }
        // The last value set, -5, is shown as 0%.
        Assert.Equal("0%", scene.Sanity.sanityindicator.text);

        // Raising sanity to 85 sets the spine back to 0 but leaves the arm at 55 from the last
        // band, and the face stays low.
        scene.Run("sanity 85");
        Assert.Equal(0, spine.localEulerAngles.x, 3);
        Assert.Equal(55, leftArm.localEulerAngles.z, 3);
        Assert.Equal("lowsanityface", scene.Sanity.headmaterial.GetTexture("_MainTex").name);
        // With movement disabled, setting 60 leaves the spine at 0, so the lean changes only while
        // Movement is enabled.
        scene.Movement.enabled = false;
        scene.Run("sanity 60");
        Assert.Equal(0, spine.localEulerAngles.x, 3);
    }

    [Fact]
    public void AttackNeedsHalfAUnitAndCountsAsBehindWithin45Degrees()
    {
        var attack = scene.Attacks[1];
        scene.Run("x300");
        // At (0, 0, 1.45) the student counts as behind the player but out of reach, so F kills no
        // one.
        scene.Player.transform.position = new Vector3(0, 0, 1.45f);
        scene.Run("F");
        scene.Run("x1");
        Assert.True(attack.Alive && attack.BehindPlayer && !attack.CanKill);

        // At (0.4, 0, 1.75) the student is in reach and no longer behind, so F plays the front
        // kill instead of the stealth kill.
        scene.Player.transform.position = new Vector3(0.4f, 0, 1.75f);
        scene.Run("x1");
        Assert.True(attack.CanKill);
        Assert.False(attack.BehindPlayer);
        scene.Run("F");
        scene.Run("x1");
        Assert.Equal("f02_frontKill_00", SchoolScene.Playing(scene.PlayerAnim));
    }

    [Fact]
    public void TimetableFiresOnlyOnItsExactTimesAndOnlyForItsIds()
    {
        // With the second student's ID set to 2, nothing changes at 7:01AM: the first student
        // keeps (0, 0, -1.5) and the other stands at (3, 0, 3). The other student's destination
        // becomes (3, 0, 3) only at 7:02AM.
        scene.Infos[1].ID = 2;
        var first = scene.Students[0].GetComponent<NavMeshAgent>();
        var other = scene.Students[1].GetComponent<NavMeshAgent>();
        for (int i = 0; i < 8; i++) scene.Run("Equals");
        JobTests.RunUntil(scene, "7:01AM");
        Assert.Equal(new Vector3(0, 0, -1.5f), first.destination);
        Assert.Equal(new Vector3(3, 0, 3), other.transform.position);
        JobTests.RunUntil(scene, "7:02AM");
        Assert.Equal(new Vector3(3, 0, 3), other.destination);
    }

    [Fact]
    public void DoorPromptIsMadeOnceAndMadeAgainAfterItIsGone()
    {
        // The player gets a Collider before walking into range. After the prompt is removed on
        // leaving, walking back in makes a new prompt object rather than reusing the old one.
        scene.Player.AddComponent<Collider>();
        scene.Run("D x140");
        Assert.Equal(1, scene.Door.transform.childCount);
        var prompt = scene.Door.transform.GetChild(0).gameObject;
        scene.Run("A x140");
        Assert.True(prompt == null);
        scene.Run("D x140");
        Assert.Equal(1, scene.Door.transform.childCount);
        Assert.True(scene.Door.transform.GetChild(0).gameObject != prompt);
    }
}
