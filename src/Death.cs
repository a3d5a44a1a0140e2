using UnityEngine;

/// <summary>
/// Sits on the player's head and ends the player.
/// </summary>
public class Death : MonoBehaviour
{
    public void DeathOfPlayer()
    {
        Debug.Log("The player is dead");
        transform.parent.gameObject.SetActive(false);
    }
}
