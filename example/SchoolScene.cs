/*
 * Builds in code a scene of one player, two students with attack scripts, a walking NPC, a clock,
 * a door, a settings panel and a scene button, then drives it one typed command at a time. Fields
 * are wired by direct assignment, or by reflection through Set for private ones. Run turns a
 * command into held keys and a count of Engine.Frame calls, so keys read as pressed on the first
 * frame and as released on one added frame. Status then reads back positions, playing clips,
 * ragdoll flags and UI text. The constructor resets the engine, so a scene built earlier is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds in code the scene Unity would load, sets each script's fields as
/// the inspector would, and runs the frames from typed commands.
/// </summary>
public class SchoolScene
{
    public readonly GameObject Player, Weapon, Panel;
    public readonly PlayerScriptByWelrerio Movement;
    public readonly Animation PlayerAnim;
    public readonly sanity Sanity;
    public readonly studentsinfo[] Infos = new studentsinfo[2];
    public readonly StudentScriptByCalbeTra[] Students = new StudentScriptByCalbeTra[2];
    public readonly AttackScript[] Attacks = new AttackScript[2];
    public readonly StudentPathfinding Walker;
    public readonly ClockScript Clock;
    public readonly TextMeshProUGUI ClockText;
    public readonly DoorScript Door;
    public readonly LoadSceneBouton Button;

    public SchoolScene()
    {
        // Reset empties Engine.objects, and each GameObject made after it joins that list in
        // creation order. Engine.Frame sends Start and Update in that order.
        Engine.Reset();
        // With floorSize 8, the controller's Move keeps the player at y = 0 only while |x| and |z|
        // stay within 8; past that it can drop below the floor.
        CharacterController.floorSize = 8;

        Player = new GameObject("Player") { tag = "Player" };
        Player.AddComponent<CharacterController>().radius = 0.3f;
        PlayerAnim = Player.AddComponent<Animation>();
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 3, -5);
        camera.transform.rotation = Quaternion.Euler(20, 0, 0);
        Movement = Player.AddComponent<PlayerScriptByWelrerio>();
        Movement.mainCamera = camera;
        // Bones nest by local offset. With the player at the origin and unturned, the hand sits
        // 0.2 right and 1 + 0.4 − 0.5 = 0.9 up, and the kill spot is 0.4 ahead.
        var spine = Place("Spine", Player.transform, new Vector3(0, 1, 0));
        var rightArm = Place("RightArm", spine, new Vector3(0.2f, 0.4f, 0));
        var hand = Place("RightHand", rightArm, new Vector3(0, -0.5f, 0));
        var killSpot = Place("KillSpot", Player.transform, new Vector3(0, 0, 0.4f));

        Sanity = Player.AddComponent<sanity>();
        Set(Sanity, "spine", spine);
        Set(Sanity, "leftarm", Place("LeftArm", spine, new Vector3(-0.2f, 0.4f, 0)));
        Set(Sanity, "rightarm", rightArm);
        Set(Sanity, "head", Place("Head", spine, new Vector3(0, 0.6f, 0)));
        Sanity.vignetteUI = new GameObject("Vignette").AddComponent<RawImage>();
        Sanity.sanityindicator = new GameObject("SanityIndicator").AddComponent<TextMeshProUGUI>();
        Sanity.mymovement = Movement;
        Sanity.Sanity = Sanity;
        Sanity.normalface = new Texture { name = "normalface" };
        Sanity.lowsanotyface = new Texture { name = "lowsanityface" };
        Sanity.headmaterial = new Material { name = "Head" };

        var pickUp = Player.AddComponent<WeaponPickUp>();
        // The knife has no parent, so its local position is its world position. Status calls it on
        // the ground for as long as its parent stays null.
        Weapon = Place("Knife", null, new Vector3(1, 0, 1)).gameObject;
        pickUp.weapon = Weapon;
        pickUp.WeaponRB = Weapon.AddComponent<Rigidbody>();
        pickUp.weaponcollider = Weapon.AddComponent<Collider>();
        pickUp.hand = hand;
        pickUp.MyHand = hand;
        pickUp.HandItemPosition = Place("HandItemPosition", hand, new Vector3(0, -0.1f, 0)).gameObject;
        pickUp.WeaponPickUpSound = Sound("PickUp");
        pickUp.PlayerAnim = PlayerAnim;

        // Student 0 walks, student 1 runs; both end their first walk facing +z near the origin.
        Student(0, true, studentsinfo.personality.chillpersona, new Vector3(-3, 0, -3), 0.8f, new Vector3(0, 0, -1.5f), killSpot);
        Student(1, false, studentsinfo.personality.aggressivepersona, new Vector3(3, 0, 3), 1.5f, new Vector3(0, 0, 2), killSpot);

        var walker = Place("Walker", null, new Vector3(-6, 0, -4)).gameObject;
        Walker = walker.AddComponent<StudentPathfinding>();
        Walker.NpcAgent = walker.AddComponent<NavMeshAgent>();
        Walker.NpcAnimation = walker.AddComponent<Animation>();
        Walker.Destination = Place("Destination", null, new Vector3(-6, 0, 2));
        Walker.NpcWalkAnim = "f02_newWalk_00";
        Walker.NpcRunAnim = "f02_newSprint_00";
        Walker.InDestinationAnim = "f02_idleShort_00";
        Walker.Walk = true;

        // After the students, as their routine is called from the clock's Start.
        Clock = new GameObject("Clock").AddComponent<ClockScript>();
        ClockText = new GameObject("ClockText").AddComponent<TextMeshProUGUI>();
        Set(Clock, "ClockText", ClockText);
        Set(Clock, "allroutines", Students);
        foreach (var student in Students) Set(student, "Clock", Clock);

        // The door's trigger reaches 1.5 and the player's controller 0.3, so Engine sends trigger
        // messages once the player is within 1.8 of (4, 0, 0). From the origin, the player must
        // first close 2.2 of the distance.
        Door = Place("Door", null, new Vector3(4, 0, 0)).gameObject.AddComponent<DoorScript>();
        Door.openAngle = 90;
        Door.openSpeed = 2;
        Door.promptPrefab = new GameObject("PressE");
        var trigger = Door.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.radius = 1.5f;

        // The panel starts inactive, and Status reports its own active flag, not its place in the
        // hierarchy.
        Panel = new GameObject("Panel");
        Panel.SetActive(false);
        new GameObject("Settings").AddComponent<Resolutionscript>().Panel = Panel;
        Button = new GameObject("Button").AddComponent<LoadSceneBouton>();
    }

    /// <summary>
    /// Fills slot id of Infos, Students and Attacks, so id can only be 0 or 1. Both students share
    /// the player's kill spot.
    /// </summary>
    void Student(int id, bool female, studentsinfo.personality persona, Vector3 at, float speed, Vector3 firstTarget, Transform killSpot)
    {
        var info = Infos[id] = ScriptableObject.CreateInstance<studentsinfo>();
        info.ID = id;
        info.imafemale = female;
        info.mypersonality = persona;
        var npc = Place("Student" + id, null, at).gameObject;
        npc.AddComponent<NavMeshAgent>().speed = speed;
        var anim = npc.AddComponent<Animation>();
        var student = Students[id] = npc.AddComponent<StudentScriptByCalbeTra>();
        Set(student, "myinfo", info);
        // Five targets lie at firstTarget + (2i, 0, i): for student 1 they are (0,0,2), (2,0,3),
        // (4,0,4), (6,0,5) and (8,0,6).
        Set(student, "targetpositions", Enumerable.Range(0, 5).Select(i => Place("Target" + id + i, null, firstTarget + new Vector3(2 * i, 0, i))).ToArray());

        var attack = Attacks[id] = npc.AddComponent<AttackScript>();
        attack.Yandere = attack.player_t = Player.transform;
        attack.Player = Player;
        attack.PlayerAnim = PlayerAnim;
        attack.PlayCol = Player.GetComponent<CharacterController>();
        attack.Npc = npc;
        attack.npc_t = npc.transform;
        attack.NpcAnim = anim;
        attack.NpcCol = npc.AddComponent<Collider>();
        attack.KillSpot = killSpot;
        attack.FrontAttackTimer = 2;
        attack.StealthAttackTimer = 3;
        attack.PlayerFront = "f02_frontKill_00";
        attack.NpcFront = "f02_frontDie_00";
        attack.PlayerStealth = "f02_stealthKill_00";
        attack.NpcStealth = "f02_stealthDie_00";
        attack.ScreamSource = Sound("Scream" + id);
        attack.Screams = new[] { new AudioClip { name = "scream_a" }, new AudioClip { name = "scream_b" } };
        attack.FrontSFX = Sound("Front" + id);
        attack.StealthSFX = Sound("Stealth" + id);
        // One bone, one unit above the student, stands for the ragdoll. Its collider starts off
        // and its body kinematic, and Status reads that body's isKinematic to tell an attacked
        // student from a ragdoll.
        var bone = Place("Hips" + id, npc.transform, Vector3.up).gameObject;
        var boneCollider = bone.AddComponent<Collider>();
        boneCollider.enabled = false;
        attack.RagdollColliders = new[] { boneCollider };
        attack.RagdollRigidbodies = new[] { bone.AddComponent<Rigidbody>() };
        attack.RagdollRigidbodies[0].isKinematic = true;
        attack.NpcBloodEmitter = Place("NpcBlood" + id, npc.transform, Vector3.up).gameObject;
        attack.PlayerBloodEmitter = Place("PlayerBlood" + id, Player.transform, Vector3.up).gameObject;
        attack.NpcBloodEmitter.SetActive(false);
        attack.PlayerBloodEmitter.SetActive(false);
    }

    /// <summary>
    /// The parent is set while the new transform is still at the origin, and localPosition is
    /// applied afterwards. The offset is therefore relative to the parent, or is the world position
    /// when parent is null.
    /// </summary>
    static Transform Place(string name, Transform parent, Vector3 localPosition)
    {
        var t = new GameObject(name).transform;
        t.parent = parent;
        t.localPosition = localPosition;
        return t;
    }

    /// <summary>
    /// Each sound gets its own GameObject named name + "Sound", holding a clip named just name.
    /// </summary>
    static AudioSource Sound(string name)
    {
        var source = new GameObject(name + "Sound").AddComponent<AudioSource>();
        source.clip = new AudioClip { name = name };
        return source;
    }

    /// <summary>Sets a field as the inspector does, private [SerializeField] ones too.</summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// "KEY [KEY ...] [xN]" holds the keys for N frames (default 1), then releases them for one
    /// more; "xN" runs N frames with no key; "sanity N" sets sanitynumber and runs a frame;
    /// "click N" is the button's OnClick.
    /// </summary>
    public void Run(string command)
    {
        // words is never empty, because Program skips blank lines, and the split drops repeated
        // spaces. A missing number after click or sanity throws from int.Parse, and an unknown key
        // name throws from Enum.Parse.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "click")
        {
            // No frame runs here, so the status printed next shows only what MoveToScene changed
            // at once.
            Button.MoveToScene(int.Parse(words[1]));
            return;
        }
        if (words[0] == "sanity")
        {
            Sanity.sanitynumber = int.Parse(words[1]);
            Engine.Frame();
            return;
        }
        int frames = 1;
        var keys = new List<KeyCode>();
        foreach (var word in words)
        {
            // A word made of x and digits sets the frame count, and the last such word wins; any
            // other word must name a KeyCode, with case ignored. For "W x3", W is held through
            // frames 1 to 3, so GetKeyDown is true on frame 1 and GetKeyUp on the added frame 4.
            if (word[0] == 'x' && int.TryParse(word.Substring(1), out int n)) frames = n;
            else keys.Add(Enum.Parse<KeyCode>(word, true));
        }
        // With x0 the keys are cleared before any frame reads them, so they never register.
        Input.held.UnionWith(keys);
        for (int i = 0; i < frames; i++) Engine.Frame();
        // A bare xN has nothing to release, so it adds no extra frame. x60 is exactly 60 frames,
        // one second at the default 1/60 step and time scale 1.
        if (keys.Count == 0) return;
        Input.held.Clear();
        Engine.Frame();
    }

    /// <summary>
    /// Enabled states are joined by +, in the order their clip names were first asked for; the
    /// result is empty when nothing plays.
    /// </summary>
    public static string Playing(Animation animation) =>
        string.Join("+", animation.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name));

    public string Status()
    {
        var parts = new List<string>
        {
            ClockText.text,
            $"player {Player.transform.position} {Playing(PlayerAnim)} speed x{Time.timeScale}",
        };
        for (int i = 0; i < 2; i++)
        {
            var npc = Attacks[i];
            // A student that is no longer Alive counts as attacked while its bone body is still
            // kinematic, and as ragdoll once that flag is off.
            string state = npc.Alive ? "alive" : npc.RagdollRigidbodies[0].isKinematic ? "attacked" : "ragdoll";
            parts.Add($"student{i} {npc.transform.position} {Playing(npc.NpcAnim)} to {npc.GetComponent<NavMeshAgent>().destination} {state}");
        }
        parts.Add($"walker {Walker.transform.position} {Playing(Walker.NpcAnimation)}");
        // Yaw is rounded to whole degrees in 0 to 360, and any child of the door counts as the
        // shown prompt.
        parts.Add($"door {Door.transform.localEulerAngles.y:0} {(Door.isOpen ? "open" : "closed")}, prompt {(Door.transform.childCount > 0 ? "shown" : "hidden")}");
        // Only the weapon's direct parent is named.
        parts.Add($"weapon {(Weapon.transform.parent == null ? "on the ground" : "in " + Weapon.transform.parent.name)} at {Weapon.transform.position}");
        // The face stays empty until a texture is set under _MainTex: GetTexture gives null, and
        // ?. passes it on.
        parts.Add($"sanity {Sanity.sanityindicator.text} vignette {Sanity.vignetteUI.color.a:0.00} face {Sanity.headmaterial.GetTexture("_MainTex")?.name}");
        parts.Add($"panel {(Panel.activeSelf ? "shown" : "hidden")}");
        parts.Add($"scene {SceneManager.GetActiveScene().buildIndex}");
        return string.Join(" | ", parts);
    }
}
