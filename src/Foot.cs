/*
 * Checks the ground under the player. Touching anything allows jumping again on Mvt, and landing
 * faster than fallLimite plays the leg-break sound and kills the player through the head's Death.
 */
using UnityEngine;

public class Foot : MonoBehaviour
{
    [Range(-40, -10)]
    public float fallLimite = -24;
    [SerializeField]
    public PlayerSounds playerSounds;

    public GameObject head;

    private Mvt mvt;

    // Start is called before the first frame update
    void Start()
    {
        mvt = transform.parent.GetComponent<Mvt>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (mvt != null)
        {
            mvt.isJumpPossible = true;
            mvt.anim.SetBool("isJumping", false);
        }
        else
        {
            Debug.LogWarning("script manquant sur le player");
        }

        float verticalMomentum = GetComponentInParent<Rigidbody2D>().velocity.y;
        // Velocity is negative while falling; with the default of -24, landing at -30 kills the
        // player and landing at -20 does not.
        if (verticalMomentum < fallLimite)
        {
            playerSounds.PlayLegBreak();
            head.GetComponent<Death>().DeathOfPlayer();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (mvt != null)
        {
            mvt.isJumpPossible = false;
        }
        else
        {
            Debug.LogWarning("script manquant sur le player");
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        // Jumping stays allowed while a collider is still touched, which restores it after an exit
        // from one collider while another is still in contact.
        if (mvt != null)
        {
            mvt.isJumpPossible = true;
        }
    }

}
