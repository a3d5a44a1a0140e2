/*
 * Manages the single item the player holds: its icon in the UI, discarding it, setting it down at
 * the hand and throwing it toward the mouse. SelectItem maps an Items value to a tag string and a
 * sprite, first setting down any item already held. throwItem and RealeaseItem turn that tag back
 * into a prefab spawned at the hand. Both end in dropObject, which empties the slot and sets
 * FlagManager's conditions to EmptyHanded. The icon's alpha also marks an empty hand, since Update
 * only aims and throws while the image color is not the transparent one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MenuObject : MonoBehaviour
{
    /// <summary>
    /// Multiplier applied to the hand-to-cursor vector to give the throw velocity.
    /// </summary>
    private float force = 2.5f;

    [SerializeField] private Image image;
    [SerializeField] private GameObject cursor;
    [SerializeField] private List<Sprite> sprites;
    [SerializeField] private GameObject projectile;
    [SerializeField] private GameObject hand;
    [SerializeField] private FlagManager flagManager;
    public GameObject player;

    /// <summary>
    /// Tag of the held item: null before the first SelectItem and "Untagged" when the hand is
    /// empty.
    /// </summary>
    private string localTag;
    public GameObject goomba;

    private Color defaultColor;
    /// <summary>
    /// The icon's color with zero alpha; dropObject sets it, and Update treats it as empty hands.
    /// </summary>
    private Color alphaColor;

    //needed for UI throw
    public GameObject Flower;
    public GameObject Pad;
    public GameObject Shroom;
    public GameObject PokeEmpty;
    public GameObject Rock;
    public GameObject Star;
    public GameObject Coin;
    public GameObject Branch;
    public GameObject DeadGoomba;

    // Start is called before the first frame update
    void Awake()
    {
        defaultColor = image.color;
        alphaColor = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0);
        // The player starts holding the gamepad; localTag is still null here, so nothing is
        // released.
        SelectItem((int)Items.item.Gamepad);
    }

    // Update is called once per frame
    void Update()
    {
        // A empties the slot without spawning the item, unlike RealeaseItem.
        if (Input.GetKeyDown(KeyCode.A)){
            dropObject();
        }else if(Input.GetKey(KeyCode.F) && image.color != alphaColor)
        {
            drawCursor();

            // The click counts only while F is held, so a throw needs F down and a left click.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                throwItem();
                removeCursor();
            }
        }else if(Input.GetKeyUp(KeyCode.F))
        {
            removeCursor();
        }
    }

    public void SelectItem(int item) //called on collectible script(MonoBehavior)
    {

        // Picking up while already holding puts the old item down at the hand first, so only one
        // item is held at a time.
        if(localTag != null && localTag != "" && localTag != "Untagged")
        {
            RealeaseItem();
        }

        if (item == (int)Items.item.Flower)
        {
            localTag = "Flower";
        }
        else if (item == (int)Items.item.Gamepad)
        {
            localTag = "Pad";
        }
        else if (item == (int)Items.item.Shroom)
        {
            localTag = "Shroom";
        }
        else if (item == (int)Items.item.PokeEmpty)
        {
            localTag = "PokeEmpty";
        }
        else if (item == (int)Items.item.PokeFull)
        {
            localTag = "PokeFull";
        }
        else if (item == (int)Items.item.Rock)
        {
            localTag = "Rock";
        }
        else if (item == (int)Items.item.Star)
        {
            localTag = "Star";
        }
        else if (item == (int)Items.item.Coin)
        {
            localTag = "Coin";
        }
        else if (item == (int)Items.item.Branch)
        {
            localTag = "Branch";
        }
        else if (item == (int)Items.item.DeadGoomba)
        {
            localTag = "DeadGoomba";
        }else
        {
            // OneUp and any unknown value end up here, so they hold no throwable tag.
            localTag = "Untagged";
        }
        image.color = defaultColor;
        // The int is used as a sprite index, so sprites needs an entry for every value passed in.
        image.sprite = sprites[item];
    }

    public void dropObject()
    {
        localTag = "Untagged";
        image.sprite = null;
        image.color = alphaColor;
        flagManager.changeConditionFlags(Conditions.Condition.EmptyHanded);
    }

    //drawing the throw with cursor
    private void drawCursor()
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 10f; //distance entre la camera et cet élément
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        cursor.transform.position = mousePos;
    }

    private void removeCursor()
    {
        // Parks the cursor far off screen rather than hiding it.
        cursor.transform.position = new Vector3 (-200,-200,0);
       
    }

    //throwing the stored object

    private void throwItem()
    {
        GameObject projectileToSpawn;
        if (localTag == "Flower")
        {
            projectileToSpawn = Flower;
        }else if (localTag == "Pad")
        {
            projectileToSpawn = Pad;
        }else if (localTag == "Shroom")
        {
            projectileToSpawn = Shroom;
        }else if (localTag == "PokeEmpty" || localTag == "PokeFull")
        {
            projectileToSpawn = PokeEmpty;
        }else if (localTag == "Rock")
        {
            projectileToSpawn = Rock;
        }else if (localTag == "Star")
        {
            projectileToSpawn = Star;
        }else if (localTag == "Coin")
        {
            projectileToSpawn = Coin;
        }else if (localTag == "Branch")
        {
            projectileToSpawn = Branch;
        }else if (localTag == "DeadGoomba")
        {
            projectileToSpawn = DeadGoomba;
        }else
        {
            // Unknown tags have no prefab, so Instantiate then copies an empty object.
            projectileToSpawn = new GameObject();
        }


        GameObject go = Instantiate (projectileToSpawn, hand.transform.position, Quaternion.identity);

        // A full ball reuses the empty ball's prefab, so the tag and a PokeballFull component
        // holding goomba are added to the copy.
        if (localTag == "PokeFull")
        {
            go.tag = localTag;
            go.AddComponent<PokeballFull>();
            go.GetComponent<PokeballFull>().monster = goomba;
        }

        //flip before throw
        if ((cursor.transform.position - player.transform.position).magnitude < (cursor.transform.position - hand.transform.position).magnitude)
        {
            // If the cursor is closer to the player's centre than to the hand, it lies behind the
            // player, so the player turns around before throwing.
            player.GetComponent<Mvt>().isFlip = !player.GetComponent<Mvt>().isFlip;
            player.GetComponent<SpriteRenderer>().flipX = !player.GetComponent<SpriteRenderer>().flipX;
            // handpos is mirrored along x when flipped, so the hand swaps sides with the sprite.
            player.GetComponent<Mvt>().handTransform.localPosition = new Vector3(player.GetComponent<Mvt>().isFlip ? -player.GetComponent<Mvt>().handpos : player.GetComponent<Mvt>().handpos, player.GetComponent<Mvt>().handTransform.localPosition.y, 0);
        }

        // Speed grows with the aiming distance; a cursor 4 units right of the hand gives a
        // velocity of (10, 0).
        go.GetComponent<Rigidbody2D>().velocity = (cursor.transform.position - hand.transform.position)*force;

        flagManager.gameObject.GetComponent<Animator>().SetTrigger("startThrowing");
        // Emptying the slot also sets FlagManager's conditions to EmptyHanded for the next menu.
        dropObject();
       

    }

    //depose the stored object
    public void RealeaseItem()
    {
        GameObject projectileToSpawn;
        if (localTag == "Flower")
        {
            projectileToSpawn = Flower;
        }
        else if (localTag == "Pad")
        {
            projectileToSpawn = Pad;
        }
        else if (localTag == "Shroom")
        {
            projectileToSpawn = Shroom;
        }
        else if (localTag == "PokeEmpty" || localTag == "PokeFull")
        {
            projectileToSpawn = PokeEmpty;
        }
        else if (localTag == "Rock")
        {
            projectileToSpawn = Rock;
        }
        else if (localTag == "Star")
        {
            projectileToSpawn = Star;
        }
        else if (localTag == "Coin")
        {
            projectileToSpawn = Coin;
        }
        else if (localTag == "Branch")
        {
            projectileToSpawn = Branch;
        }
        else if (localTag == "DeadGoomba")
        {
            projectileToSpawn = DeadGoomba;
        }
        else
        {
            projectileToSpawn = new GameObject();
        }

        // The prefab is chosen the same way as in throwItem, but no velocity is set, so the copy
        // is simply placed at the hand.
        GameObject go = Instantiate(projectileToSpawn, hand.transform.position, Quaternion.identity);
        if (localTag == "PokeFull")
        {
            go.tag = localTag;
            go.AddComponent<PokeballFull>();
            go.GetComponent<PokeballFull>().monster = goomba;
        }


        dropObject();
    }

}
