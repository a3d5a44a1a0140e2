/*
 * Reacts to items that hit a monster. Each recognised tag destroys the item, then sets the monster
 * on fire, ties it up, doubles its size, kills it, or captures it into a full ball; a Star does
 * nothing beyond being destroyed, and other tags are ignored.
 */
using UnityEngine;

public class Mob : MonoBehaviour
{
    [SerializeField] public GameObject projectile;
    public Sprite pokeSprite;

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Flower")
        {
            Debug.Log("The monster spits fire!");
            Destroy(col.gameObject);
            GetComponent<GoombaBehavior>().GoombaBecomeOnFire();
        }else if (col.gameObject.tag == "Pad")
        {
            Debug.Log("The monster is all tied up!");
            Destroy(col.gameObject);
            GetComponent<GoombaBehavior>().GoombaTiedUp();
        }else if (col.gameObject.tag == "Shroom")
        {
            Debug.Log("The monster grow to gargantuan proportions!");
            Destroy(col.gameObject);
            // Scale doubles with each hit, so two shrooms take a scale of 1 to 4.
            transform.localScale *= 2;
        }
        else if (col.gameObject.tag == "Rock")
        {
            Debug.Log("Kill the monster ");
            Destroy(col.gameObject);
            GetComponent<GoombaBehavior>().GoombaDie();
        }else if (col.gameObject.tag == "PokeEmpty")
        {
            Debug.Log("You captured the monster!");
            // The capture spawns projectile at the monster's place with pokeSprite and tags it
            // PokeFull, the tag FlagManager and MenuObject use for a full ball.
            var spawn = Instantiate(projectile, transform.position, transform.rotation, null);
            spawn.transform.SetParent(null);
            spawn.GetComponent<SpriteRenderer>().sprite = pokeSprite;
            spawn.tag = "PokeFull";
            Destroy(col.gameObject);
            Destroy(gameObject);
        }else if (col.gameObject.tag == "Star")
        {
            Debug.Log("The monster is invicible");
            Destroy(col.gameObject);
        }

    }
}
