using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Every action the menu can offer, and the rope that the last grappled block dropped.
/// </summary>
public class Actions : MonoBehaviour
{
    /// <summary>
    /// Offered when the player holds condition and has situation in reach.
    /// </summary>
    [Serializable]
    public class Action
    {
        [SerializeField] private string menuText;
        public Conditions.Condition condition;
        public Situations.Situation situation;
        public UnityEvent method;

        public string GetMenuText()
        {
            return menuText;
        }
    }

    [SerializeField] private List<Action> actions;

    public Vector3 startRope;
    public Vector3 endRope;
    public SpriteRenderer ropeRenderer;
    public Animator ropeAnimator;

    /// <summary>
    /// Keeps the list's order; Any and None are always in the lists, so they match every time.
    /// </summary>
    public List<Action> filterActions(List<Conditions.Condition> conditions, List<Situations.Situation> situations)
    {
        return actions.FindAll(action => conditions.Contains(action.condition) && situations.Contains(action.situation));
    }
}
