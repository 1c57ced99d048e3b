using UnityEngine;
using System.Collections;

public class PainFade : MonoBehaviour
{
	[HideInInspector]
	private GameObject painFadeObj ;


	//Enable this script
	void OnEnable(){
		// The fade always acts on this object.
		painFadeObj = this.gameObject;
		//Black Fade on Scene Start
		FadeIn(Color.black, 2.0f);
	}


	//Fade In From Color
	public void FadeIn (Color color, float fadeLength){
		Texture2D fade_Texture = new Texture2D(1,1);
		fade_Texture.SetPixel(0,0,color);
		fade_Texture.Apply();

		// Layer 14 is the uiPainSplash layer that the GUI draws.
		painFadeObj.layer = 14; //Sets the uiPainSplash Layer for GUI
		if (!painFadeObj.GetComponent<GUITexture>())
			painFadeObj.AddComponent<GUITexture>();
		// GUITexture positions are in viewport units: 0.5, 0.5 is screen centre, and a large z
		// keeps it in front.
		painFadeObj.transform.position = new Vector3 (0.5f, 0.5f, 1000);
		painFadeObj.GetComponent<GUITexture> ().texture = fade_Texture;

		StartCoroutine (DoFade (fadeLength, true));
	}
	//Fade In From Texture
	public void FadeIn (Color color, Texture2D fadeTexture, float fadeLength){
		// Only pixel 0,0 of a texture that is passed in is set to the colour.
		fadeTexture.SetPixel(0,0,color);
		fadeTexture.Apply();
		painFadeObj.layer = 14; //Sets the uiPainSplash Layer for GUI
		if (!painFadeObj.GetComponent<GUITexture>())
			painFadeObj.AddComponent<GUITexture>();
		painFadeObj.transform.position = new Vector3 (0.5f, 0.5f, 1000);

		painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;
		StartCoroutine (DoFade (fadeLength, true, color.a));
	}

	private IEnumerator DoFade (float fadeLength, bool destroyTexture)
	{
		Vector4 tempColorVec = (Vector4)GetComponent<GUITexture>().color;
		tempColorVec.w = 0.0f;
		GetComponent<GUITexture>().color = tempColorVec;
		float time = 0;
		while (time < fadeLength)
		{
			time += Time.deltaTime;
			// Alpha runs from 1 down to 0: at time 0.5 of a 2 second fade it is 0.75.
			tempColorVec.w = Mathf.InverseLerp(fadeLength, 0.0f, time);
			GetComponent<GUITexture>().color = tempColorVec;
			yield return 0;
		}
		if (destroyTexture)
			Destroy(GetComponent<GUITexture>().texture);

		// This overload disables the object so it can be enabled again; OnEnable then reuses its
		// GUITexture.
		gameObject.SetActive (false); //Disables this object when Fade is complete

	}
	private IEnumerator DoFade (float fadeLength, bool destroyTexture, float alpha)
	{
		Color tempColor = GetComponent<GUITexture>().color;
		tempColor.a = 0.0f;
		GetComponent<GUITexture>().color = tempColor;
		alpha = Mathf.Clamp01(alpha);
		
		float time = 0;
		while (time < fadeLength)
		{
			time += Time.deltaTime;
			// Alpha is scaled by the clamped colour alpha, so colour alpha 0.5 starts the fade at
			// half opacity.
			tempColor.a = Mathf.InverseLerp(fadeLength, 0.0f, time) * alpha;
			GetComponent<GUITexture>().color = tempColor;
			yield return 0;
		}
		// This overload destroys the object instead of disabling it.
		Destroy(gameObject);
	}
}
