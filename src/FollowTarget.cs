/*
 * Each frame, points this object at the first live entry of the ScriptManager's destinations list,
 * removing destroyed entries from the front of that list. It moves destinationLight onto that
 * target and shows or hides the first child depending on whether a target remains.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{

	public Transform Target;
	public GameObject GameManager;
	public GameObject destinationLight;

	void Update()
	{

		SetTarget();

		transform.LookAt(Target);
		// Clearing the z angle after LookAt keeps the object from rolling while it tracks the
		// target.
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);

	}

	void SetTarget()
	{
		ScriptManager manager = GameManager.GetComponent<ScriptManager>();
		if (manager.destinations.Count > 0)
		{
			// Every destroyed destination at the front is dropped, so the first one left is live.
			while (manager.destinations.Count > 0 && manager.destinations[0] == null)
			{
				manager.destinations.RemoveAt(0);
			}
			if (manager.destinations.Count > 0)
			{
				Target = manager.destinations[0];
				transform.GetChild(0).gameObject.SetActive(true);

				destinationLight.transform.position = manager.destinations[0].position;

				destinationLight.gameObject.SetActive(Target.gameObject.activeSelf);
			}
			else
			{
				transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		else {
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
