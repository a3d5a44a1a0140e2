/*
 * Sets up a rope through a trigger, with the same steps as the grappleable blocks. The rope is
 * hidden at start. A Pad-tagged object entering the box shows it, takes the pad out of the
 * FlagManager's overlap list and the scene, fires the animator's down trigger and passes both rope
 * ends, the renderer and the animator to Actions.
 */
using UnityEngine;

public class GrappleBox : MonoBehaviour
{
    [SerializeField] private Actions actions;
    [SerializeField] private GameObject start;
    [SerializeField] private GameObject end;
    private Animator ropeAnimator;
    [SerializeField] private SpriteRenderer spriteRenderer;
    private FlagManager flagManager;
    // Start is called before the first frame update
    void Start()
    {
        flagManager = actions.gameObject.GetComponentInChildren<FlagManager>();
        start.SetActive(false);
        end.SetActive(false);
        ropeAnimator = GetComponentInChildren<Animator>();
        spriteRenderer.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.gameObject.tag);
        if (collision.gameObject.tag == "Pad")
        {
            
            spriteRenderer.enabled = true;
            // The pad is removed from overlap before Destroy, so computeFlags never reads the
            // destroyed pad.
            flagManager.RemoveOverlap(collision.gameObject);
            Destroy(collision.gameObject);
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
