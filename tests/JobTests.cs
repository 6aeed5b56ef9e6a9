/*
 * Drives a fresh SchoolScene for every test through Run command strings and checks each gameplay
 * job by its visible result: animation clip names, positions, clock text and component flags. The
 * commands include key names, "xN" frame counts, "sanity N" and "click N". Engine state such as
 * Time.timeScale and Input.held is static, so the tests are kept sequential by the assembly
 * attribute below.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, each on the example's scene driven by typed commands.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests instance for every test, so each test starts from a newly built
    /// scene.
    /// </summary>
    readonly SchoolScene scene = new SchoolScene();

    Vector3 PlayerAt => scene.Player.transform.position;

    /// <summary>Runs frames until the clock shows the time.</summary>
    internal static void RunUntil(SchoolScene scene, string time)
    {
        // The loop stops after 40000 frames, so a clock that never shows the time fails at the
        // assert below instead of looping forever.
        for (int i = 0; i < 40000 && scene.ClockText.text != time; i++) scene.Run("x1");
        Assert.Equal(time, scene.ClockText.text);
    }

    [Fact]
    public void WalkingTurnsTowardTheKeySprintsAndComesBackAfterAFall()
    {
        // Holding D for 40 frames must both turn the player to about 90 degrees of yaw and move it
        // between 0.4 and 0.67 along x.
        Input.held.Add(KeyCode.D);
        scene.Run("x40");
        Assert.Equal("f02_newWalk_00", SchoolScene.Playing(scene.PlayerAnim));
        Assert.InRange(scene.Player.transform.localEulerAngles.y, 85, 95);
        Assert.InRange(PlayerAt.x, 0.4f, 0.67f);
        // Adding LeftShift while D is still held switches to the sprint clip within one frame, and
        // clearing every held key gives the short idle clip one frame later.
        Input.held.Add(KeyCode.LeftShift);
        scene.Run("x1");
        Assert.Equal("f02_newSprint_00", SchoolScene.Playing(scene.PlayerAnim));
        Input.held.Clear();
        scene.Run("x1");
        Assert.Equal("f02_idleShort_00", SchoolScene.Playing(scene.PlayerAnim));

        // Sprints right until the player has dropped below y -1 and is back at y 0, giving up
        // after 200 frames; the x check then shows it returns near its start rather than to where
        // it fell.
        bool fell = false;
        for (int i = 0; i < 200 && !(fell && PlayerAt.y == 0); i++)
        {
            scene.Run("LeftShift D");
            fell |= PlayerAt.y < -1;
        }
        Assert.True(fell);
        Assert.InRange(PlayerAt.x, 0, 0.2f);
    }

    [Fact]
    public void TimeScaleStepsFromOneToNineAndTheClockFollows()
    {
        // Ten presses leave the scale at 9, and ten Minus presses leave it at 1, so both ends are
        // clamped. At scale 9 the clock reaches 7:01AM in 80 frames, one ninth of the 720 frames
        // it needs at scale one.
        for (int i = 0; i < 10; i++) scene.Run("Equals");
        Assert.Equal(9, Time.timeScale);
        scene.Run("x80");
        Assert.Equal("7:01AM", scene.ClockText.text);
        for (int i = 0; i < 10; i++) scene.Run("Minus");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FrontAttackKillsTheStudentOnce()
    {
        // The 300 frames give this student time to stop, since the timetable test shows its idle
        // clip playing by then.
        var attack = scene.Attacks[0];
        scene.Run("x300");
        scene.Run("S x80");
        scene.Run("F");
        scene.Run("x1");
        Assert.False(attack.Alive);
        // During the kill, the player's movement and the student's agent are off, and the student
        // is placed exactly on KillSpot.
        Assert.False(scene.Movement.enabled);
        Assert.False(attack.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(attack.KillSpot.position, attack.transform.position);
        Assert.Equal("f02_frontKill_00", SchoolScene.Playing(scene.PlayerAnim));
        Assert.True(attack.ScreamSource.isPlaying && attack.FrontSFX.isPlaying);
        // After 120 more frames the blood emitters are on, the ragdoll has replaced the animation,
        // and movement is back.
        scene.Run("x120");
        Assert.True(attack.NpcBloodEmitter.activeSelf && attack.PlayerBloodEmitter.activeSelf);
        Assert.False(attack.RagdollRigidbodies[0].isKinematic || attack.NpcAnim.enabled);
        Assert.True(attack.RagdollColliders[0].enabled && scene.Movement.enabled);

        // A second F on the dead student must not start another kill, so movement stays enabled.
        scene.Run("F");
        scene.Run("x2");
        Assert.True(scene.Movement.enabled);
    }

    [Fact]
    public void StealthAttackFromBehindWaitsItsOwnTimer()
    {
        var attack = scene.Attacks[1];
        scene.Run("x300");
        scene.Run("W x95");
        scene.Run("F");
        scene.Run("x1");
        Assert.False(attack.Alive);
        Assert.Equal("f02_stealthKill_00", SchoolScene.Playing(scene.PlayerAnim));
        Assert.True(attack.StealthSFX.isPlaying);
        // The ragdoll is still kinematic 151 frames after F but free by 191, whereas the front
        // kill frees it by 121, so the stealth kill waits longer.
        scene.Run("x150");
        Assert.True(attack.RagdollRigidbodies[0].isKinematic);
        scene.Run("x40");
        Assert.False(attack.RagdollRigidbodies[0].isKinematic);
        Assert.True(scene.Movement.enabled);
    }

    [Fact]
    public void ClockShowsSevenAndAddsAMinuteEveryTwelveSeconds()
    {
        // The first frame already shows 7:00AM. Clock.actualtime still reads 7:00AM after 720
        // frames, and the text turns to 7:01AM on frame 721.
        scene.Run("x1");
        Assert.Equal("7:00AM", scene.ClockText.text);
        scene.Run("x719");
        Assert.Equal("7:00AM", scene.Clock.actualtime);
        scene.Run("x1");
        Assert.Equal("7:01AM", scene.ClockText.text);
    }

    [Fact]
    public void StudentsPlayTheirClipsAndFollowTheTimetable()
    {
        // Target(i) is where timetable entry i sends the first student: Target(0) = (0, 0, -1.5)
        // at the start, Target(1) = (2, 0, -0.5) at 7:02AM, up to Target(4) = (8, 0, 2.5) at
        // 1:00PM.
        var agent = scene.Students[0].GetComponent<NavMeshAgent>();
        Vector3 Target(int i) => new Vector3(2 * i, 0, -1.5f + i);
        scene.Run("x10");
        // Each student plays its own walk clip at first and its own idle clip by frame 310.
        Assert.Equal("f02_walkChill_00", SchoolScene.Playing(scene.Attacks[0].NpcAnim));
        Assert.Equal("run_00", SchoolScene.Playing(scene.Attacks[1].NpcAnim));
        Assert.Equal(Target(0), agent.destination);
        Assert.Equal(new Vector3(0, 0, 2), scene.Students[1].GetComponent<NavMeshAgent>().destination);
        scene.Run("x300");
        Assert.Equal("f02_idleChill_00", SchoolScene.Playing(scene.Attacks[0].NpcAnim));
        Assert.Equal("idle_10", SchoolScene.Playing(scene.Attacks[1].NpcAnim));

        // Eight Equals presses raise the scale from 1 to 9, so the timetable times arrive in fewer
        // frames.
        for (int i = 0; i < 8; i++) scene.Run("Equals");
        string[] times = { "7:02AM", "7:45AM", "11:00AM", "1:00PM" };
        for (int i = 0; i < times.Length; i++)
        {
            RunUntil(scene, times[i]);
            Assert.Equal(Target(i + 1), agent.destination);
        }
        // The stub NavMeshAgent sets the position to destination once it is within one frame's
        // step, so after 60 frames the student stands exactly on Target(4) and plays its short
        // idle clip.
        scene.Run("x60");
        Assert.Equal(Target(4), agent.transform.position);
        Assert.Equal("f02_idleShort_01", SchoolScene.Playing(scene.Attacks[0].NpcAnim));
    }

    [Fact]
    public void PathfindingStudentWalksToItsDestinationAndSnapsOntoIt()
    {
        scene.Run("x1");
        // The walker plays its walk clip from the first frame. After 330 more frames it stands
        // exactly on Destination with the idle clip.
        Assert.Equal("f02_newWalk_00", SchoolScene.Playing(scene.Walker.NpcAnimation));
        scene.Run("x330");
        Assert.True(scene.Walker.AtDestination);
        Assert.Equal(scene.Walker.Destination.position, scene.Walker.transform.position);
        Assert.Equal("f02_idleShort_00", SchoolScene.Playing(scene.Walker.NpcAnimation));
    }

    [Fact]
    public void DoorShowsItsPromptInRangeAndOpensAndClosesWithE()
    {
        // Moving right for 140 frames brings the player in range, and the door gains one child,
        // its prompt.
        scene.Run("D x140");
        Assert.Equal(1, scene.Door.transform.childCount);
        // Each E flips isOpen, and 300 frames let the door swing fully to 90 degrees or back to 0.
        scene.Run("E");
        scene.Run("x300");
        Assert.True(scene.Door.isOpen);
        Assert.InRange(scene.Door.transform.localEulerAngles.y, 89.9f, 90.1f);
        scene.Run("E");
        scene.Run("x300");
        Assert.False(scene.Door.isOpen);
        Assert.InRange(scene.Door.transform.localEulerAngles.y, 0, 0.1f);
        // With openAngle set to -90 the door must still end closed after one open and one close.
        // Only isOpen is checked here.
        scene.Door.openAngle = -90;
        scene.Run("E");
        scene.Run("x300");
        scene.Run("E");
        scene.Run("x300");
        Assert.False(scene.Door.isOpen);
        // Walking left for 140 frames leaves the range, and the prompt child is removed.
        scene.Run("A x140");
        Assert.Equal(0, scene.Door.transform.childCount);
    }

    [Fact]
    public void WeaponIsTakenIntoTheHandCarriedAndDropped()
    {
        var pickUp = scene.Player.GetComponent<WeaponPickUp>();
        // E parents the weapon to the hand, makes its Rigidbody kinematic, disables its collider,
        // and starts the fist clip and the pickup sound.
        scene.Run("E");
        Assert.Equal(pickUp.hand, scene.Weapon.transform.parent);
        Assert.True(pickUp.WeaponRB.isKinematic && !pickUp.weaponcollider.enabled);
        Assert.True(scene.PlayerAnim.IsPlaying("f02_fist_00") && pickUp.WeaponPickUpSound.isPlaying);
        // After walking, the weapon sits exactly at HandItemPosition, so it follows the hand while
        // carried.
        scene.Run("W x60");
        Assert.Equal(pickUp.HandItemPosition.transform.position, scene.Weapon.transform.position);
        // R unparents the weapon, restores its physics and collider, and stops the fist clip.
        scene.Run("R");
        Assert.Null(scene.Weapon.transform.parent);
        Assert.True(!pickUp.WeaponRB.isKinematic && pickUp.weaponcollider.enabled);
        Assert.False(scene.PlayerAnim.IsPlaying("f02_fist_00"));
        var dropped = scene.Weapon.transform.position;
        // Walking and pressing R again with nothing held leaves the dropped weapon where it lay.
        scene.Run("W x60");
        scene.Run("R");
        Assert.Equal(dropped, scene.Weapon.transform.position);
    }

    [Fact]
    public void SanityDrivesTextVignettePostureAndFace()
    {
        scene.Run("x1");
        // Sanity 35 falls in the 21–40 band that RuleTests checks: alpha 0.6686275, spine lean 15
        // and the low-sanity face.
        scene.Run("sanity 35");
        Assert.Equal("35%", scene.Sanity.sanityindicator.text);
        Assert.Equal(0.6686275f, scene.Sanity.vignetteUI.color.a);
        Assert.Equal("lowsanityface", scene.Sanity.headmaterial.GetTexture("_MainTex").name);
        Assert.Equal(15, scene.Player.transform.GetChild(0).localEulerAngles.x, 3);
        // The value 150 is shown capped at 100%. The vignette and face are checked after one more
        // frame, back to no vignette and the normal face.
        scene.Run("sanity 150");
        Assert.Equal("100%", scene.Sanity.sanityindicator.text);
        scene.Run("x1");
        Assert.Equal(0, scene.Sanity.vignetteUI.color.a);
        Assert.Equal("normalface", scene.Sanity.headmaterial.GetTexture("_MainTex").name);
    }

    [Fact]
    public void EscapeShowsAndHidesTheSettingsPanel()
    {
        // Each Escape flips the settings panel.
        scene.Run("Escape");
        Assert.True(scene.Panel.activeSelf);
        scene.Run("Escape");
        Assert.False(scene.Panel.activeSelf);
    }

    [Fact]
    public void ButtonLoadsTheSceneByBuildIndex()
    {
        // The stub SceneManager only records the build index, so GetActiveScene shows which scene
        // the button asked for.
        scene.Run("click 2");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
