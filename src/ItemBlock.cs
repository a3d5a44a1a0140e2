/*
 * Handles a block that gives out its item once when hit by a rock. If grappleable, it also sets up
 * a rope when hit by a Pad-tagged object, following the same steps as BreakableBlock.
 */
using UnityEngine;

public class ItemBlock : MonoBehaviour
{
    
    [SerializeField] private GameObject obj;
    [SerializeField] private Sprite item;
    [SerializeField] private Sprite used;
    [SerializeField] private bool grappleable;
    [SerializeField] private Actions actions;
    [SerializeField] private GameObject start;
    [SerializeField] private GameObject end;
    private Animator ropeAnimator;
    [SerializeField] private SpriteRenderer spriteRenderer;
    private bool isUsed;
    private FlagManager flagManager;

    // Start is called before the first frame update
    void Start()
    {
        isUsed = false;
        if (grappleable)
        {
            flagManager = actions.gameObject.GetComponentInChildren<FlagManager>();
            start.SetActive(false);
            end.SetActive(false);
            ropeAnimator = GetComponentInChildren<Animator>();
            spriteRenderer.enabled = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // isUsed makes the reward one-shot; a later rock hit matches neither branch, so that rock
        // is left in place.
        if (col.gameObject.tag == "Rock" && !isUsed)
        {
            GetComponent<SpriteRenderer>().sprite = used;
            // The item spawns 1.3 units above the block and gets an upward velocity of 1, so it
            // pops out of the top.
            GameObject go = Instantiate(obj, transform.position + new Vector3(0, 1.3f, 0), Quaternion.identity);
            go.GetComponent<Rigidbody2D>().velocity = Vector3.up;
            Debug.Log("The bloc spits out an item!");
            Destroy(col.gameObject);
            isUsed = true;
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
