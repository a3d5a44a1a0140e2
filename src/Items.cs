/*
 * Lists the holdable items; MenuObject uses each value as an index into its sprite list.
 */
using UnityEngine;

public class Items : MonoBehaviour
{
    public enum item {
        OneUp,
        Branch,
        DeadGoomba,
        Flower,
        Gamepad,
        Shroom,
        Coin,
        PokeEmpty,
        PokeFull,
        Rock,
        Star
    }
}
