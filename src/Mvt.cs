using UnityEngine;

/// <summary>
/// The player's movement state that the other scripts read and write.
/// </summary>
public class Mvt : MonoBehaviour
{
    public bool isJumpPossible;
    public Animator anim;
    public bool climbing;
    public bool isFlip;
    public Transform handTransform;
    /// <summary>
    /// The hand's distance along x from the player's centre.
    /// </summary>
    public float handpos;
}
