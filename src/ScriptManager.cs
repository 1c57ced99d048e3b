using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level flow on the GameManager object: the current level, its destinations, the kills that end it,
/// and the panels shown when it is won or lost.
/// </summary>
public class ScriptManager : MonoBehaviour
{
    public List<Transform> destinations = new List<Transform>();
    public GameObject gameUIContainer, levelCompletePanel, levelFailedPanel;
    // One root a level, by index, inactive in the scene until StartLevel.
    public GameObject[] levels;
    public GameObject[] playerThings;
    public int killCount;
    public int totalKillCount;

    /// <summary>
    /// 0-based index of the saved 1-based "level". Read from PlayerPrefs, so it is right before Awake.
    /// </summary>
    public int level
    {
        get { return PlayerPrefs.GetInt("level", 1) - 1; }
    }

    public void StartLevel()
    {
        levels[level].SetActive(true);
    }

    public void TogglePlayerThings(bool toggle)
    {
        foreach (GameObject item in playerThings)
        {
            item.SetActive(toggle);
        }
    }

    public void LevelComplete()
    {
        gameUIContainer.SetActive(false);
        levelCompletePanel.SetActive(true);
        // LevelSelectManager unlocks from this count; a replayed earlier level never lowers it.
        PlayerPrefs.SetInt("UnlockedLevels", Mathf.Max(PlayerPrefs.GetInt("UnlockedLevels", 1), level + 2));
        PlayerPrefs.Save();
    }

    public void LevelFailed()
    {
        gameUIContainer.SetActive(false);
        levelFailedPanel.SetActive(true);
    }
}
