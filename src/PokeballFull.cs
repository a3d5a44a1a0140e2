/*
 * Releases the stored monster where a full ball hits anything not tagged Player, activating the
 * copy and removing the ball.
 */
using UnityEngine;

public class PokeballFull : MonoBehaviour
{
    public GameObject monster;

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag != "Player")
        {
            Debug.Log("I choose you GOOMBA!");
            var go =Instantiate(monster, transform.position, transform.rotation, null);
            go.SetActive(true);
            Destroy(gameObject);
        }
    }
}
