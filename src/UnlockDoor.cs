/*
 * Component with no behaviour: its Start and Update methods are empty.
 */
using UnityEngine;

public class UnlockDoor : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
