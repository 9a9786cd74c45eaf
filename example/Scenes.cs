using System;
using UnityEngine;

/// <summary>
/// The engine host's part: builds the Menu and Battle scenes in code, as the editor would have laid
/// them out, with the names, tags, layers and wired fields the scripts rely on.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // GetAxisRaw reads these pairs: A alone gives -1, D alone gives 1, and both or neither
        // give 0.
        Engine.DeclareAxis("Horizontal", KeyCode.A, KeyCode.D);
        Engine.DeclareAxis("Horizontal2", KeyCode.LeftArrow, KeyCode.RightArrow);
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Battle", Battle);
    }

    static void Menu()
    {
        var controller = new GameObject("Menu Controller").AddComponent<MenuController>();
        // Both screens start active so MenuController.Start can find them.
        var title = new GameObject("Title Screen");
        // The button keeps the controller's method as a delegate, so a click runs it on this
        // controller instance.
        AddButton(title, "Quit", controller.Quit);
        var stage = new GameObject("Stage Screen");
        AddButton(stage, "Battlefield", controller.Battlefield);
        AddButton(stage, "Error", controller.Error);
        AddButton(stage, "Back", controller.Back);
    }

    static void AddButton(GameObject screen, string name, Action onClick)
    {
        var button = new GameObject(name);
        // Parented under its screen, the button counts as inactive whenever the screen is off, so
        // GameObject.Find misses it and a "click" line reports it as not shown.
        button.transform.parent = screen.transform;
        button.AddComponent<Button>().onClick = onClick;
    }

    static void Battle()
    {
        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(3.32f, 1.233f, -1);
        camera.AddComponent<Camera>().orthographicSize = 6;
        camera.AddComponent<CameraFollow>();
        new GameObject("Background").AddComponent<NewGame>();

        var battlefield = new GameObject("Battlefield");
        // Traced through AddBox: centre (3.35, 0.133), size 15.7 by 1. A 1.2-tall fighter lands at
        // 0.633 + 0.6 = 1.233, the spawn height.
        AddBox(battlefield, "Ground", 8, -4.5f, 11.2f, 0.633f, 1);
        AddBox(battlefield, "Platform", 11, -2.5f, 1.5f, 2.6f, 0.3f);
        // Each platform is 0.3 thick with its top at 2.6, so a fighter standing on one sits at y
        // 3.2.
        AddBox(battlefield, "Platform", 11, 5.2f, 9.2f, 2.6f, 0.3f);
        AddBox(battlefield, "Platform", 11, 1.3f, 5.3f, 4.6f, 0.3f);
        var error = new GameObject("Error");
        // The Error stage's ground has its top at 0.34, so fighters stand at 0.94 there.
        AddBox(error, "Ground", 8, -4.5f, 12.4f, 0.34f, 1);
        var blastzone = new GameObject("Blastzone");
        // A fighter landing on this box comes to rest at -10 + 0.6 = -9.4.
        AddBox(blastzone, "Blastzone", 9, -50, 60, -10, 1);

        var green = AddFighter("GreenSlime", "Player1", 10, new Vector2(-2.052f, 1.233f), 69.6f);
        var greenControl = green.AddComponent<CharacterControl>();
        greenControl.maxJumps = 3;
        greenControl.GreenSlimeIdle = new Sprite();
        greenControl.GreenSlimeWavedash = new Sprite();
        greenControl.GreenSlimeAttack = new Sprite();
        // The attack object exists only once AddFighter has returned, so this lookup must stay
        // after that call.
        greenControl.attack = GameObject.Find("GreenSlime Attack");
        greenControl.attack.AddComponent<Flip>();
        green.AddComponent<PlayerMovement>();
        green.AddComponent<AttackDetection1>();
        green.AddComponent<Interactions>();

        // Player 2 starts facing left, so its attack box starts on that side.
        var blue = AddFighter("BlueSlime", "Player2", 12, new Vector2(8.692f, 1.233f), 49f);
        var blueControl = blue.AddComponent<CharacterControl2>();
        blueControl.maxJumps = 3;
        blueControl.BlueSlimeIdle = new Sprite();
        blueControl.BlueSlimeWavedash = new Sprite();
        blueControl.BlueSlimeAttack = new Sprite();
        blueControl.attack = GameObject.Find("BlueSlime Attack");
        blueControl.attack.AddComponent<Flip2>();
        blue.AddComponent<PlayerMovement2>();
        blue.AddComponent<AttackDetection2>();
        blue.AddComponent<Interactions2>();

        var tracker = new GameObject("Score Tracker").AddComponent<ScoreTracker>();
        tracker.greenWins = new GameObject("Green Wins");
        tracker.blueWins = new GameObject("Blue Wins");
        new GameObject("Green Score 1").AddComponent<GreenScore1>().solid = new GameObject("Green Marker 1");
        new GameObject("Green Score 2").AddComponent<GreenScore2>().solid = new GameObject("Green Marker 2");
        new GameObject("Green Score 3").AddComponent<GreenScore3>().solid = new GameObject("Green Marker 3");
        new GameObject("Blue Score 1").AddComponent<BlueScore1>().solid = new GameObject("Blue Marker 1");
        new GameObject("Blue Score 2").AddComponent<BlueScore2>().solid = new GameObject("Blue Marker 2");
        new GameObject("Blue Score 3").AddComponent<BlueScore3>().solid = new GameObject("Blue Marker 3");
    }

    // A solid box whose top is at top, spanning left to right.
    static void AddBox(GameObject parent, string tag, int layer, float left, float right, float top, float height)
    {
        var box = new GameObject(parent.name + " " + tag);
        box.tag = tag;
        box.layer = layer;
        box.transform.parent = parent.transform;
        // Example: left -2.5, right 1.5, top 2.6, height 0.3 gives a centre of (-0.5, 2.45).
        box.transform.position = new Vector2((left + right) / 2, top - height / 2);
        box.AddComponent<BoxCollider2D>().size = new Vector2(right - left, height);
    }

    // Flip moves the attack box between local x 49.6 and 69.6 at y -10.46; the holder maps local
    // (59.6, -10.46) to the fighter's centre and 10 local units to 0.5, so the box sits 0.5 ahead.
    static GameObject AddFighter(string name, string tag, int layer, Vector2 position, float attackX)
    {
        var fighter = new GameObject(name);
        fighter.tag = tag;
        fighter.layer = layer;
        fighter.transform.position = position;
        fighter.AddComponent<SpriteRenderer>();
        fighter.AddComponent<Rigidbody2D>();
        // The size is in world units, so the half height of 0.6 is what landing adds above a box's
        // top.
        fighter.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
        var holder = new GameObject(name + " Attack Holder");
        holder.transform.parent = fighter.transform;
        holder.transform.localPosition = new Vector2(-2.98f, 0.523f);
        holder.transform.localScale = new Vector3(0.05f, 0.05f, 1);
        var attack = new GameObject(name + " Attack");
        attack.transform.parent = holder.transform;
        // Example x: -2.98 + 69.6 × 0.05 = 0.5 ahead, while 49.6 gives -0.5. Example y: 0.523 -
        // 10.46 × 0.05 = 0, level with the fighter.
        attack.transform.localPosition = new Vector2(attackX, -10.46f);
        var box = attack.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1.0f, 0.6f);
        // Physics only lands bodies on non-trigger boxes. Overlaps here raise OnTriggerEnter2D
        // only against boxes under another root, so the fighter's own box never counts.
        box.isTrigger = true;
        return fighter;
    }
}

/// <summary>
/// A menu button: the key script's "click NAME" presses it while its screen is shown.
/// </summary>
public class Button : MonoBehaviour
{
    /// <summary>
    /// Game.Play invokes this directly when a "click" line names the button's object.
    /// </summary>
    public Action onClick;
}
