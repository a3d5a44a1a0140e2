/*
 * Lists the condition flags that FlagManager builds from what the player holds and passes to
 * Actions.filterActions.
 */
using UnityEngine;

public class Conditions : MonoBehaviour
{
    public enum Condition {
        Any,
        Item,
        EmptyHanded,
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
        Star,
        chocolate
    }
}
