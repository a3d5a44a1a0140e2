using UnityEngine;

/// <summary>
/// The states that Mob puts the monster in.
/// </summary>
public class GoombaBehavior : MonoBehaviour
{
    [SerializeField] private GameObject deadGoomba;

    public void GoombaBecomeOnFire()
    {
        GetComponent<Animator>().SetBool("onFire", true);
    }

    public void GoombaTiedUp()
    {
        GetComponent<Animator>().SetBool("tiedUp", true);
    }

    /// <summary>
    /// Leaves a dead goomba where the monster stood.
    /// </summary>
    public void GoombaDie()
    {
        Instantiate(deadGoomba, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
