/*
 * Reveals a fixed message one character at a time on this object's UI Text, with Start launching
 * the coroutine that writes a growing prefix every 0.055 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimateText : MonoBehaviour
{
    void Start()
    {
        string myText = "Listen Jordan you have assigned this mission and you have the capability to finish this task. Go and return with flying colors";
        StartCoroutine(Animate(myText));
    }
    IEnumerator Animate(string text)
    {
        string currentText = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            // The wait comes before each append, so the text only starts changing after 0.055 s. A
            // 10-character message finishes after about 0.55 s.
            yield return new WaitForSeconds(0.055f);
            currentText = currentText + text[i];
            this.GetComponent<Text>().text = currentText;
        }
    }
}
