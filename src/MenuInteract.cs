/*
 * Runs the choice menu and routes the interact keys. When the panel is hidden and the player is
 * not climbing, Space or E either advances the open dialogue or calls FlagManager.menu, which
 * sends the choices back through show. While the panel is shown, the keys move the cursor, pick
 * with FlagManager.Choose, or close the panel. Opening pauses time, and closing restores it only
 * when no dialogue is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuInteract : MonoBehaviour
{
    [SerializeField] private GameObject textPrefab;
    [SerializeField] private GameObject imagePrefab;
    [SerializeField] private GameObject choicePanel;
    

    [SerializeField] private FlagManager flagManager;
    [SerializeField] private Comments comments;
    [SerializeField] private Mvt mvt;
    /// <summary>
    /// Index into cursors and options; higher indexes sit higher on the panel.
    /// </summary>
    private int currentChoice = 0;

    private List<GameObject> cursors;
    private List<GameObject> texts;

    [SerializeField]
    private List<string> options;
    private float choiceNum;

    private void Awake()
    {
        choiceNum = 0;
        options = new List<string> ();
        cursors= new List<GameObject>();
        texts = new List<GameObject>();
        choicePanel.SetActive(false);
    }

    private void Update()
    {
        // The open panel takes the keys first, so the same Space or E press selects a choice
        // instead of opening another menu.
        if (choicePanel.active) {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Space))
            {
                menuSelect();
            }
            else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                menuDown();
            }
            else if(Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                menuUp();
            }else if (Input.GetKeyDown(KeyCode.Escape))
            {
                close();
            }
        }
        else if (!mvt.climbing)
        {
            if (comments.GetDisp() && (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.E) ))
            {
                comments.next();
            }else if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.E))
            {
                flagManager.menu();
            }
        }
        
    }

    void menuDown()
    {
        // Index 0 is the bottom row, so moving down lowers the index and stops there.
        if (currentChoice != 0)
        {
            cursors[currentChoice].SetActive(false);
            currentChoice -= 1;
            cursors[currentChoice].SetActive(true);
        }
    }

    void menuUp()
    {
        if (currentChoice != cursors.Count-1)
        {
            cursors[currentChoice].SetActive(false);
            currentChoice += 1;
            cursors[currentChoice].SetActive(true);
        }
    }

    void menuSelect()
    {
        // The action runs while time is still paused; close then restores timeScale unless the
        // action opened a dialogue.
        flagManager.Choose(currentChoice);
        close();
    }

    void close()
    {
        foreach (GameObject go in texts)
        {
            Destroy(go);
        }
        foreach (GameObject go in cursors)
        {
            Destroy(go);
        }
        cursors.Clear();
        texts.Clear();
        choicePanel.SetActive(false);
        if(!comments.GetDisp())
            Time.timeScale = 1;
    }

    public void show(List<string> choices)
    {
        if (choices.Count != 0)
        {
            Time.timeScale = 0;
            float midpoint = 0;
            choiceNum = choices.Count;
            options = choices;
            // Even counts shift every row down by half the row spacing (12.5), so the list stays
            // centred on 0.
            if (choiceNum % 2 == 0)
            {
                midpoint = 12.5f;
            }

            choicePanel.SetActive(true);

            for (int i = 1; i < choiceNum + 1; i++)
            {
                GameObject textObj = GameObject.Instantiate(textPrefab);
                textObj.transform.SetParent(choicePanel.transform, false);//false pour conserver le coeff d'échelle pour que le texte apparaisse dans le bon ordre dans le canvas panel

                Text text = textObj.GetComponent<Text>();
                text.fontSize = 13;
                text.text = options[i - 1];

                RectTransform rect = textObj.GetComponent<RectTransform>();
                // Row i sits at 25*(i - ceil(n/2)) - midpoint, so 3 choices give -25, 0, 25 and 4
                // give -37.5, -12.5, 12.5, 37.5.
                rect.anchoredPosition = new Vector3(0, (25 * (i - Mathf.Ceil(choiceNum / 2))) - midpoint, 0);
                textObj.SetActive(true);
                texts.Add(textObj);

                GameObject image = Instantiate(imagePrefab);
                image.transform.SetParent(choicePanel.transform, false);
                rect = image.GetComponent<RectTransform>();
                // Each cursor image sits at its row's height with an x of 15.
                rect.anchoredPosition = new Vector3(15, (25 * (i - Mathf.Ceil(choiceNum / 2))) - midpoint, 0);
                cursors.Add(image);
            } 
            // The cursor starts on the last choice, which is the topmost one.
            currentChoice = cursors.Count - 1;
            cursors[currentChoice].SetActive(true);
        }
    }



}
