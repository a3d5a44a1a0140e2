/*
 * Builds the whole scene in code and wires it before the game starts. Every script field is filled
 * by name through Engine.Set. The constructor resets the engine and turns the held items, plus
 * Fire, into prefabs. It then builds the player with its hand, head and foot, and the UI canvas
 * with its menu and comment panels. Next it places the level objects and the list of menu actions.
 * Engine.Load comes last, so each Awake runs after every field has been set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scene holds, built in code: the player, the UI, and a small level with something for
/// every action. Sprites are blank placeholders named after what they show.
/// </summary>
public class Level
{
    /// <summary>
    /// The tags of what can be held, each with its name in the menu.
    /// </summary>
    private static readonly (string tag, string noun)[] holdable =
    {
        ("Flower", "flower"), ("Pad", "gamepad"), ("Shroom", "mushroom"), ("PokeEmpty", "empty ball"), ("PokeFull", "full ball"),
        ("Rock", "rock"), ("Star", "star"), ("Coin", "coin"), ("Branch", "branch"), ("DeadGoomba", "dead goomba")
    };

    private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private readonly Actions actions;

    public Level()
    {
        Engine.Reset();
        foreach (string tag in holdable.Select(h => h.tag).Append("Fire"))
        {
            // Each prefab is named and tagged after its tag. Engine.Prefab takes it out of
            // Engine.objects, so it appears in the scene only through copies made by Instantiate.
            prefabs[tag] = Engine.Prefab(Thing(tag, tag, 0, 0, typeof(Rigidbody2D)));
        }
        // One blank sprite per Items.item name, in the order Enum.GetNames gives. Goomba indexes
        // this list with an item's integer value.
        List<Sprite> sprites = Enum.GetNames(typeof(Items.item)).Select(Art).ToList();

        GameObject player = Thing("Player", "Player", 0, 0, typeof(Mvt), typeof(Animator), typeof(Rigidbody2D), typeof(Actions),
            typeof(FlagManager), typeof(PlayerSounds), typeof(AudioSource));
        actions = player.GetComponent<Actions>();
        FlagManager flagManager = player.GetComponent<FlagManager>();
        // The hand sits 0.5 along x, the same distance given to Mvt as handpos at 43.
        GameObject hand = Make("Hand", player, 0.5f, 0);
        // Death.DeathOfPlayer deactivates its parent, so a head child of the player switches off
        // the whole player.
        GameObject head = Make("Head", player, 0, 1, typeof(Death));
        Engine.Set(Make("Foot", player, 0, -1, typeof(Foot)).GetComponent<Foot>(), "playerSounds", player.GetComponent<PlayerSounds>(), "head", head);
        Engine.Set(player.GetComponent<Mvt>(), "anim", player.GetComponent<Animator>(), "handTransform", hand.transform, "handpos", 0.5f);
        // The clip is only a named object, so PlayLegBreak prints "(sound) LegBreak".
        Engine.Set(player.GetComponent<PlayerSounds>(), "audioSource", player.GetComponent<AudioSource>(), "legBreak", new AudioClip { name = "LegBreak" });

        GameObject canvas = Make("Canvas", null, 0, 0, typeof(RectTransform), typeof(MenuInteract), typeof(Comments));
        GameObject choicePanel = Make("ChoicePanel", canvas, 0, 0, typeof(RectTransform));
        GameObject commentPanel = Make("CommentPanel", canvas, 0, 0, typeof(RectTransform));
        GameObject heldItem = Make("HeldItem", canvas, 0, 0, typeof(RectTransform), typeof(Image), typeof(MenuObject));
        // Program.Screen groups UI lines by anchoredPosition.y, so the held item shows on its own
        // line at -100, below the panels at 0.
        heldItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -100);
        // Copy keeps activeSelf, so every copy of this cursor prefab also starts inactive.
        GameObject cursor = Engine.Prefab(Make("ChoiceCursor", null, 0, 0, typeof(RectTransform), typeof(Image)));
        cursor.GetComponent<Image>().sprite = Art("Cursor");
        cursor.SetActive(false);
        Comments comments = canvas.GetComponent<Comments>();
        Engine.Set(comments, "commentText", Make("CommentText", commentPanel, 0, 0, typeof(RectTransform), typeof(Text)).GetComponent<Text>(),
            "displayCanvas", commentPanel);
        Engine.Set(canvas.GetComponent<MenuInteract>(), "textPrefab", Engine.Prefab(Make("Choice", null, 0, 0, typeof(RectTransform), typeof(Text))),
            "imagePrefab", cursor, "choicePanel", choicePanel, "flagManager", flagManager, "comments", comments, "mvt", player.GetComponent<Mvt>());
        Engine.Set(flagManager, "menuInteract", canvas.GetComponent<MenuInteract>(), "actions", actions);

        MenuObject menuObject = heldItem.GetComponent<MenuObject>();
        // Goomba reads prefabs, so it can only run after the loop at 30. This goomba becomes a
        // prefab; the live one comes from 82.
        Engine.Set(menuObject, "image", heldItem.GetComponent<Image>(), "cursor", Thing("AimCursor", "Untagged", -200, -200), "sprites", sprites,
            "hand", hand, "flagManager", flagManager, "player", player, "goomba", Engine.Prefab(Goomba(sprites)));
        // MenuObject needs a field named after each of these tags. Otherwise GetField returns null
        // and Set throws.
        foreach (string tag in holdable.Select(h => h.tag).Where(t => t != "PokeFull"))
        {
            Engine.Set(menuObject, tag, prefabs[tag]);
        }

        Thing("Bush", "Bush", 2, 0);
        Thing("Flag", "Flag", 3, 0);
        foreach ((string tag, float x) in new[] { ("Rock", 1f), ("Flower", -1f), ("Star", -2f), ("PokeEmpty", -3f), ("Pad", -4f) })
        {
            Thing(tag, tag, x, 0, typeof(Rigidbody2D));
        }
        // The block is tagged "Block" and gets the Rock prefab in its rock field.
        BreakableBlock block = Thing("Block", "Block", 5, 2, typeof(BreakableBlock)).GetComponent<BreakableBlock>();
        Engine.Set(block, "rock", prefabs["Rock"], "grappleable", true);
        // Rope runs after the Set above and adds the block's rope fields.
        Rope(block);
        ItemBlock itemBlock = Thing("ItemBlock", "Block", 7, 2, typeof(ItemBlock)).GetComponent<ItemBlock>();
        Engine.Set(itemBlock, "obj", prefabs["Shroom"], "used", Art("Used"), "grappleable", true);
        Rope(itemBlock);
        Rope(Thing("GrappleBox", "GrappleBox", 9, 3, typeof(GrappleBox)).GetComponent<GrappleBox>());
        // The live goomba at x 12, separate from the prefab copy made at 62.
        Goomba(sprites);
        Thing("Ground", "Ground", 0, -1.5f);

        // filterActions keeps this order, so these three come before any pick-up in the menu.
        List<Actions.Action> list = new List<Actions.Action>
        {
            Action("Burn the bush", Conditions.Condition.Flower, Situations.Situation.Bush, () => flagManager.DestroyOverlap("Bush", prefabs["Fire"])),
            Action("Read the flag", Conditions.Condition.Any, Situations.Situation.Flag,
                () => comments.displayComment(new List<string> { "Goal: the castle to the right.", "Mind the monster on the way." })),
            Action("Put it down", Conditions.Condition.Item, Situations.Situation.None, menuObject.RealeaseItem)
        };
        foreach ((string tag, string noun) in holdable)
        {
            // Items and Conditions take "Gamepad" where the tag and Situations say "Pad". For
            // ("Pad", "gamepad"), the menu shows "Pick up the gamepad", the action needs
            // Situation.Pad, and it selects Items.item.Gamepad.
            string item = tag == "Pad" ? "Gamepad" : tag;
            // The Situation is parsed now, so an unknown tag throws while the level is built. The
            // item and condition are parsed only when the action runs. The three listeners run in
            // order: remove the overlapping object, show the item, then change the flags.
            list.Add(Action("Pick up the " + noun, Conditions.Condition.EmptyHanded,
                Enum.Parse<Situations.Situation>(tag), () => flagManager.DestroyOverlap(tag), () => menuObject.SelectItem((int)Enum.Parse<Items.item>(item)),
                () => flagManager.changeConditionFlags(Enum.Parse<Conditions.Condition>(item))));
        }
        Engine.Set(actions, "actions", list);
        Engine.Load();
    }

    /// <summary>
    /// The newest object of that name in the scene.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Each new GameObject is appended to Engine.objects, so the last match is the newest.
        // Prefabs are never found. An unknown name throws the ArgumentException that Program
        // catches and prints.
        return Engine.objects.LastOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);
    }

    private static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// SetParent with false keeps x and y as local coordinates, so they are offsets from the
    /// parent. A null parent gives a root object.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x, float y, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Every Thing shows a sprite named after the object itself, whatever its tag.
    /// </summary>
    private static GameObject Thing(string name, string tag, float x, float y, params Type[] types)
    {
        GameObject go = Make(name, null, x, y, types.Append(typeof(SpriteRenderer)).ToArray());
        go.tag = tag;
        go.GetComponent<SpriteRenderer>().sprite = Art(name);
        return go;
    }

    private GameObject Goomba(List<Sprite> sprites)
    {
        // The tag is "Mod", not "Mob".
        GameObject goomba = Thing("Goomba", "Mod", 12, 0, typeof(Mob), typeof(GoombaBehavior), typeof(Animator), typeof(Rigidbody2D));
        Engine.Set(goomba.GetComponent<Mob>(), "projectile", prefabs["PokeEmpty"], "pokeSprite", sprites[(int)Items.item.PokeFull]);
        Engine.Set(goomba.GetComponent<GoombaBehavior>(), "deadGoomba", prefabs["DeadGoomba"]);
        return goomba;
    }

    /// <summary>
    /// A rope, hidden until a gamepad grapples the block, with its two ends.
    /// </summary>
    private void Rope(MonoBehaviour block)
    {
        // Thing first puts the rope at world (0, -1.5). Reparenting with false makes that offset
        // relative to the block, so a block at (5, 2) gets its rope at (5, 0.5).
        GameObject rope = Thing("Rope", "Rope", 0, -1.5f, typeof(Animator));
        rope.transform.SetParent(block.transform, false);
        // The type passed in needs fields named actions, start, end and spriteRenderer. For a
        // block at (5, 2), start is at (5, 1.5) and end at (5, -1).
        Engine.Set(block, "actions", actions, "start", Make("Start", block.gameObject, 0, -0.5f), "end", Make("End", block.gameObject, 0, -3),
            "spriteRenderer", rope.GetComponent<SpriteRenderer>());
    }

    private static Actions.Action Action(string text, Conditions.Condition condition, Situations.Situation situation, params UnityAction[] calls)
    {
        Actions.Action action = new Actions.Action { condition = condition, situation = situation, method = new UnityEvent() };
        // menuText is private and has no setter, so it is set through reflection.
        Engine.Set(action, "menuText", text);
        foreach (UnityAction call in calls)
        {
            // Listeners run in the order they were passed.
            action.method.AddListener(call);
        }
        return action;
    }
}
