/*
 * Handles a block that breaks under a thrown rock and, when grappleable, turns a Pad-tagged object
 * into a rope. A rock hit removes the block and the rock and leaves two rocks in their place. A
 * pad hit shows the rope, takes the pad out of the FlagManager's overlap list and passes the rope
 * ends, renderer and animator to Actions.
 */
using UnityEngine;

public class BreakableBlock : MonoBehaviour
{
    [SerializeField] private GameObject rock;
    [SerializeField] private Sprite rockSprite;
    
    [SerializeField] private bool grappleable;

    [SerializeField] private Actions actions;
    [SerializeField] private GameObject start;
    [SerializeField] private GameObject end;
    private Animator ropeAnimator;
    [SerializeField] private SpriteRenderer spriteRenderer;

    private FlagManager flagManager;
    // Start is called before the first frame update
    void Start()
    {
        // The rope parts are looked up and hidden only for grappleable blocks, and the Pad branch
        // below checks the same flag, so flagManager and ropeAnimator are never read while unset.
        if (grappleable)
        {
            flagManager = actions.gameObject.GetComponentInChildren<FlagManager>();
            start.SetActive(false);
            end.SetActive(false);
            ropeAnimator = GetComponentInChildren<Animator>();
            spriteRenderer.enabled = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D col) //on colision debut
    {
        if (col.gameObject.tag == "Rock")
        {
            Debug.Log("The bloc breaks");
            // Destroy takes effect at the end of the frame, so transform.position is still
            // readable for the two spawns below, which land 0.5 units left and right of the
            // block's centre.
            Destroy(gameObject);
            Destroy(col.gameObject);
            Instantiate(rock, transform.position + new Vector3(-.5f, 0, 0), Quaternion.identity);
            Instantiate(rock, transform.position + new Vector3(+.5f, 0, 0), Quaternion.identity);
        }else if (grappleable && col.gameObject.tag == "Pad")
        {
            spriteRenderer.enabled = true;
            // The pad leaves overlap before it is destroyed, so computeFlags never reads a
            // destroyed object.
            flagManager.RemoveOverlap(col.gameObject);
            Destroy(col.gameObject);
            ropeAnimator.SetTrigger("down");
            start.SetActive(true);
            end.SetActive(true);
            actions.endRope = end.transform.position;
            actions.ropeRenderer = spriteRenderer;
            actions.ropeAnimator = ropeAnimator;
            actions.startRope = start.transform.position;

        }
    }
}
