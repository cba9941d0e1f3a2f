/*
 * Picks, once, which of eight item prefabs this object's HealthScript holds in its Item field.
 */
using UnityEngine;

public class DropRandomizer : MonoBehaviour {
    public GameObject Item1;
    public GameObject Item2;
    public GameObject Item3;
    public GameObject Item4;
    public GameObject Item5;
    public GameObject Item6;
    public GameObject Item7;
    public GameObject Item8;
    public int numWeps = 8;
    private int time = 5;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // time counts down 4, 3, 2, 1, 0, so the pick happens on the fifth fixed tick; after that
        // time is negative and never equals 0 again.
        time--;
        if (time == 0)
        {
            GameObject itemToDrop;
            // The integer overload excludes numWeps, so the result runs from 0 to numWeps-1. Any
            // value of 7 or more maps to Item8, and a numWeps below 8 leaves the later items
            // unreachable.
            int num = Random.Range(0, numWeps);
            if (num == 0)
            {
                itemToDrop = Item1;
            }
            else if (num == 1)
            {
                itemToDrop = Item2;
            }
            else if (num == 2)
            {
                itemToDrop = Item3;
            }
            else if (num == 3)
            {
                itemToDrop = Item4;
            }
            else if (num == 4)
            {
                itemToDrop = Item5;
            }
            else if (num == 5)
            {
                itemToDrop = Item6;
            }
            else if (num == 6)
            {
                itemToDrop = Item7;
            }
            else
            {
                itemToDrop = Item8;
            }
            gameObject.GetComponent<HealthScript>().Item = itemToDrop;
        }
    }
}
