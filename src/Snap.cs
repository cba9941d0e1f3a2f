using UnityEngine;

/// <summary>
/// Has no behaviour of its own, only an empty Start.
/// </summary>
public class Snap : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
}
