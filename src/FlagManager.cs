/*
 * Tracks the objects touching the player's trigger and turns them, together with what the player
 * holds, into the condition and situation flags that decide which actions the menu offers. Trigger
 * callbacks and AddOverlap/RemoveOverlap keep the overlap list up to date. menu rebuilds the
 * situation flags from it through computeFlags, asks Actions.filterActions for matching actions
 * and passes their texts to MenuInteract.show. MenuInteract later calls Choose with the picked
 * index, which runs that action. changeConditionFlags sets the held-item conditions, and
 * DestroyOverlap removes objects of one tag from both the list and the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlagManager : MonoBehaviour
{
    [SerializeField] private MenuInteract menuInteract;
    [SerializeField] private Actions actions;

    /// <summary>
    /// Holds the actions offered by the last menu call; Choose indexes into it, so it stays in the
    /// same order as the texts shown.
    /// </summary>
    private List<Actions.Action> actionList;
    private List<string> texts;

    /// <summary>
    /// Objects currently inside the trigger, added on enter and removed on exit or through
    /// RemoveOverlap; the block and grapple scripts remove a pad here before destroying it, so
    /// computeFlags never reads a destroyed object.
    /// </summary>
    private List<GameObject> overlap;

    private List<Conditions.Condition> conditionFlags;
    private List<Situations.Situation> situationFlags;

    private bool m_Started;


    /// <summary>
    /// Set to true in Start and never changed here, so every condition set that is not empty-handed
    /// also carries the chocolate flag.
    /// </summary>
    private bool chocolate;
    void Start()
    {
        chocolate = true;
        overlap = new List<GameObject>();
        m_Started = true;
        actionList = new List<Actions.Action>();
        texts = new List<string>();
        conditionFlags = new List<Conditions.Condition>();
        situationFlags = new List<Situations.Situation>();
        // The player starts holding the gamepad, so the conditions become Any, Item, Gamepad and
        // chocolate.
        changeConditionFlags(Conditions.Condition.Gamepad);
        // computeFlags clears situationFlags first, so these four entries last only until the
        // first menu call.
        addSituationFlag(Situations.Situation.Wall);
        addSituationFlag(Situations.Situation.Bloc);
        addSituationFlag(Situations.Situation.Mob);
        addSituationFlag(Situations.Situation.TiedMob);


    }
    private void addConditionFlag(Conditions.Condition cond)
    {
        conditionFlags.Add(cond);
    }
    private void addSituationFlag(Situations.Situation sit)
    {
        situationFlags.Add(sit);
    }
    public void removeConditionFlag(Conditions.Condition cond)
    {
        conditionFlags.Remove(cond);
    }
    public void removeSituationFlag(Situations.Situation sit)
    {
        situationFlags.Remove(sit);
    }

    public void menu()
    {
        // Flags are recomputed before filtering so that the menu reflects what overlaps right now.
        computeFlags();
       
        actionList = new List<Actions.Action>(actions.filterActions(conditionFlags, situationFlags));
        texts = new List<string>();

        foreach (var action in actionList)
        {
            texts.Add(action.GetMenuText());
        }
        // An empty texts list makes show do nothing, so no menu opens when no action matches.
        menuInteract.show(texts);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color= Color.red;
        if (m_Started)
            Gizmos.DrawWireCube(transform.position, new Vector3(1.8133334f,3.048931f,0));
    }

    public void Choose(int val)
    {
        // val is a menu position from MenuInteract and is valid only between menu and this call,
        // because both lists are cleared right after the action runs.
        actionList[val].method.Invoke();
        actionList.Clear();
        texts.Clear();
    }

    public void computeFlags()
    {
        Debug.Log(overlap.Count);
        // Situations are rebuilt from scratch on each call, while conditionFlags keeps what
        // changeConditionFlags set and only gains Any here.
        situationFlags.Clear();
        conditionFlags.Add(Conditions.Condition.Any);
        situationFlags.Add(Situations.Situation.None);

        // One flag is added per overlapping object, so two objects with the same tag give
        // duplicate entries, and tags not listed add nothing.
        foreach (GameObject go in overlap)
        {
            if (go.tag == "Block")
            {
                situationFlags.Add(Situations.Situation.Bloc);
            }
            else if(go.tag == "Bush")
            {
                situationFlags.Add(Situations.Situation.Bush);
                
            }else if (go.tag == "Cloud")
            {
                situationFlags.Add(Situations.Situation.Cloud);
            }
            else if (go.tag == "Flag")
            {
                situationFlags.Add(Situations.Situation.Flag);
            }
            else if (go.tag == "Mod")
            {
                situationFlags.Add(Situations.Situation.Mob);
            }
            else if (go.tag == "Pipe")
            {
                situationFlags.Add(Situations.Situation.OnPipe);
            }
            else if (go.tag == "Secret")
            {
                situationFlags.Add(Situations.Situation.OnSecretPipe);
            }
            else if (go.tag == "Pit")
            {
                situationFlags.Add(Situations.Situation.Pit);
            }
            else if (go.tag == "Rope")
            {
                situationFlags.Add(Situations.Situation.Rope);
            }else if (go.tag == "Pad")
            {
                situationFlags.Add(Situations.Situation.Pad);
            }else if (go.tag == "OneUp")
            {
                situationFlags.Add(Situations.Situation.OneUp);
            }else if (go.tag == "Branch")
            {
                situationFlags.Add(Situations.Situation.Branch);
            }else if (go.tag == "DeadGoomba")
            {
                situationFlags.Add(Situations.Situation.DeadGoomba);
            }else if (go.tag == "Flower")
            {
                situationFlags.Add(Situations.Situation.Flower);
            }else if (go.tag == "Shroom")
            {
                situationFlags.Add(Situations.Situation.Shroom);
            }else if (go.tag == "Coin")
            {
                situationFlags.Add(Situations.Situation.Coin);
            }else if (go.tag == "PokeEmpty")
            {
                situationFlags.Add(Situations.Situation.PokeEmpty);
            }else if (go.tag == "PokeFull")
            {
                situationFlags.Add(Situations.Situation.PokeFull);
            }else if (go.tag == "Rock")
            {
                situationFlags.Add(Situations.Situation.Rock);
            }else if (go.tag == "Star")
            {
                situationFlags.Add(Situations.Situation.Star);
            }
            
        }
       
    }

    public void changeConditionFlags(Conditions.Condition item)
    {
        // The set always begins with Any; a held item adds Item, the item itself and chocolate,
        // while EmptyHanded adds only itself, so holding Rock gives Any, Item, Rock, chocolate.
        conditionFlags.Clear();
        conditionFlags.Add(Conditions.Condition.Any);
        if (item != Conditions.Condition.EmptyHanded)
        {
            conditionFlags.Add(Conditions.Condition.Item);
            conditionFlags.Add(item);
            if (chocolate)
                conditionFlags.Add(Conditions.Condition.chocolate);
        }
        else
        {
            conditionFlags.Add(Conditions.Condition.EmptyHanded);
        }
    }

    public void AddOverlap(GameObject go)
    {
        overlap.Add(go);
    }
    public void RemoveOverlap(GameObject go)
    {
        overlap.Remove(go);
    }

    // The player's trigger is the box drawn by OnDrawGizmosSelected.
    private void OnTriggerEnter2D(Collider2D other)
    {
        AddOverlap(other.gameObject);
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        RemoveOverlap(other.gameObject);
    }

    public void DestroyOverlap(string tag)
    {
        // Matches are gathered first and removed in a second pass, because removing from overlap
        // inside its own foreach would throw.
        List<GameObject> toRemove = new List<GameObject>();
        foreach (GameObject go in overlap)
        {
            if (go.tag == tag)
            {
                toRemove.Add(go);
            }
        }
        foreach (GameObject go in toRemove)
        {
            overlap.Remove(go);
            Destroy(go);
        }

    }

    public void DestroyOverlap(string tag, GameObject fire)
    {
        List<GameObject> toRemove = new List<GameObject>();
        foreach (GameObject go in overlap)
        {
            if (go.tag == tag)
            {
                toRemove.Add(go);
            }
        }
        foreach (GameObject go in toRemove)
        {
            overlap.Remove(go);
            // The object leaves overlap at once, so it stops producing flags during the four
            // seconds it burns.
            StartCoroutine(Burn(go, fire));
            
        }
    }

    IEnumerator Burn(GameObject target, GameObject fire)
    {
        GameObject sparks = Instantiate(fire, target.transform.position, Quaternion.identity);
        // The wait uses real time, so the burn still ends while timeScale is 0 during a menu or a
        // dialogue.
        yield return new WaitForSecondsRealtime(4f);
        Destroy(sparks);
        Destroy(target);
    }

    

}
