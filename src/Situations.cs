using UnityEngine;

/// <summary>
/// Holds the tags an action can require about what is in the player's reach.
/// </summary>
public class Situations : MonoBehaviour
{
    public enum Situation {
        None,
        Wall,
        Bloc,
        Mob,
        TiedMob,
        Bush,
        Cloud,
        Flag,
        OnPipe,
        OnSecretPipe,
        Pit,
        Rope,
        Pad,
        OneUp,
        Branch,
        DeadGoomba,
        Flower,
        Shroom,
        Coin,
        PokeEmpty,
        PokeFull,
        Rock,
        Star
    }
}
