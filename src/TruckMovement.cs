using DG.Tweening;
using UnityEngine;

/// <summary>
/// Placeholder: holds a level reference but has no behaviour.
/// </summary>
public class TruckMovement : MonoBehaviour
{
    public GameObject level;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
