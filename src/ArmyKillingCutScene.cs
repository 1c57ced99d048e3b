/*
 * Plays a short scripted sequence on start, but only when the ScriptManager's level is 7. It hides
 * the object container and player items, triggers "die" on lilApe, then restores them. After that
 * it freezes time, enables the enemy generator and destroys the cutscene object.
 */
using UnityEngine;
using System.Collections;

public class ArmyKillingCutScene : MonoBehaviour
{
    public GameObject objContainer;
    public GameObject cutSceneObj;
    public GameObject lilApe;
    public GameObject GM;
    public GameObject enemyGen;
    public GameObject[] armyGuys;
    public GameObject[] playerThings;

    void Start()
    {
        print(GM.GetComponent<ScriptManager>().level);

        if (!GM.GetComponent<ScriptManager>().level.Equals(7))
            return;

        // WaitForSeconds uses scaled time, so the coroutine below would never resume if the time
        // scale stayed at 0.
        Time.timeScale = 1f;
        objContainer.SetActive(false);
        TogglePlayerThings(false);
        StartCoroutine(WaitForCutScene());
    }

    void TogglePlayerThings(bool toggle)
    {
        foreach (var item in playerThings)
        {
            item.SetActive(toggle);
        }
    }

    IEnumerator WaitForCutScene()
    {
        yield return new WaitForSeconds(1f);
        lilApe.GetComponent<Animator>().SetTrigger("die");
        yield return new WaitForSeconds(2.5f);
        TogglePlayerThings(true);
        objContainer.SetActive(true);
        Time.timeScale = 0f;
        enemyGen.SetActive(true);
        Destroy(cutSceneObj);
    }
}
