/*
 * Shows tutorial panels one at a time while game time is paused. Enabling stores the current
 * Time.timeScale, sets it to 0 and shows the first panel. NextPanel advances, and after the last
 * panel it wraps to the first and calls GameManager.Instance.ExitTutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using LANRIDOR;

public class Tutorial : MonoBehaviour
{
    public GameObject[] panels;

    public List<string> typesWhiteList;

    GameManager.GameState stateOnEnabling;
    float timeScaleOnEnabling;

    int currentPanel = 0;

    void OnEnable()
    {
        stateOnEnabling = GameManager.GameState.Game;
        timeScaleOnEnabling = Time.timeScale;
        Time.timeScale = 0;
        currentPanel = 0;
        UpdatePanels();
    }


    void UpdatePanels()
    {
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
        // Index 0 is read on enable, so panels needs at least one entry.
        panels[currentPanel].SetActive(true);
    }

    public void NextPanel()
    {
        currentPanel++;
        if (currentPanel >= panels.Length)
        {
            currentPanel = 0;
            GameManager.Instance.ExitTutorial();
        }
        UpdatePanels();
    }
}
