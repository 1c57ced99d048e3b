/*
 * Plays a scripted cutscene on start. It slows time to half, hides player controls and game UI
 * through ScriptManager, and sets the Ape running and launches it. On a fixed timeline it then
 * restores normal time, swings the door, hides the bomb, pushes the Ape again, spawns an explosion
 * at the door and reports the level complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankDestroyCutScene : MonoBehaviour
{
    public GameObject GM;
    public GameObject Ape;
    public GameObject door;
    public GameObject explosive,bomb;
    public float force = 10 ,upForce = 10;
    // Start is called before the first frame update
    void Start()
    {
        // WaitForSeconds uses scaled time, so at half speed the 0.7 s and 2 s waits take about 5.4
        // real seconds.
        Time.timeScale = .5f;
        ScriptManager scriptM = GM.GetComponent<ScriptManager>();
        scriptM.TogglePlayerThings(false);
        scriptM.gameUIContainer.SetActive(false);
        Ape.GetComponent<Animator>().SetBool("run", true);
        StartCoroutine(WaitInCutScene(4));
    }

    IEnumerator WaitInCutScene(float time)
    {
        yield return new WaitForSeconds(.7f);
        Ape.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * force + Vector3.up*upForce,ForceMode.VelocityChange);
        yield return new WaitForSeconds(2);
        Time.timeScale = 1;
        // With time 4, the waits total 0.7+2+2+2+4+0.5+1.5 = 12.7 scaled seconds before
        // LevelComplete.
        yield return new WaitForSeconds(time-2);
        door.transform.localEulerAngles = new Vector3(24, 90, 180);
        yield return new WaitForSeconds(2);
        bomb.SetActive(false);
        yield return new WaitForSeconds(4);
        Ape.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * force, ForceMode.VelocityChange);
        yield return new WaitForSeconds(.5f);
        Ape.GetComponent<Animator>().applyRootMotion = false;
        yield return new WaitForSeconds(1.5f);
        CreateExplosion();
       GM.GetComponent<ScriptManager>().LevelComplete();

    }

    void CreateExplosion() {
        Instantiate(explosive, door.transform.position,Quaternion.identity);
    }
}
