using UnityEngine;

/// <summary>
/// Health of the player, an enemy or the boss. At 0 the object leaves its Item, if it has one,
/// where it stands and is destroyed.
/// </summary>
public class HealthScript : MonoBehaviour {
    public int health;
    /// <summary>
    /// The item a defeated enemy will drop, picked by DropRandomizer.
    /// </summary>
    public GameObject Item;

    public void increaseHealth()
    {
        health++;
    }

    public void reduceHealth()
    {
        health--;
        if (health == 0)
        {
            if (Item)
            {
                Instantiate(Item, this.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            }
            Destroy(this.gameObject);
        }
    }

    public int getHealth()
    {
        return health;
    }
}
