/*
 * Shows dialogue lines one at a time on a canvas and pauses the game while they are open;
 * MenuInteract calls next on Space or E and reads GetDisp to know whether the dialogue owns those
 * keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Comments : MonoBehaviour
{
    [SerializeField] private Text commentText;
    [SerializeField] private GameObject displayCanvas;

    private List<string> dialogue;
    private int curr;
    private bool disp;

    void Start()
    {
        curr = 0;
        dialogue = new List<string>();
        disp = false;

        displayCanvas.SetActive(false);
    }

    public void displayComment(List<string> comm)
    {
        dialogue = comm;
        curr = 0;
        disp = true;
        // comm must hold at least one line, since index 0 is read at once.
        commentText.text = dialogue[curr];
        displayCanvas.SetActive(true);
        Time.timeScale = 0;
    }

    public void next()
    {
        curr++;
        if (curr == dialogue.Count)
        {
            hideDisp();
        }
        else
        {
            commentText.text = dialogue[curr];
        }
    }

    private void hideDisp()
    {
        disp = false;
        displayCanvas.SetActive(false);
        // Time resumes only after the last line is passed, when curr equals the count.
        Time.timeScale = 1;
    }

    public bool GetDisp(){
        return disp;
    }

}
