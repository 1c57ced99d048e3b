/*
 * Hides the tutorial UI and stores TutorialDone = 1 in PlayerPrefs, saving it immediately.
 */
using UnityEngine;

public class TutorialFinished : MonoBehaviour
{
    public GameObject tutorialUI;

    public void PlayGame()
    {
        tutorialUI.SetActive(false);
        PlayerPrefs.SetInt("TutorialDone", 1);
        PlayerPrefs.Save();
    }
}
