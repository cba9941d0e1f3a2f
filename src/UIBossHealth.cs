/*
 * Finds the Boss-tagged object once at Start and writes its health into this object's Text each
 * fixed tick. Once the boss is destroyed, Unity's null check fails and the label reads 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBossHealth : MonoBehaviour {
    private GameObject boss;

    // Use this for initialization
    void Start () {
        boss = GameObject.FindGameObjectWithTag("Boss");
    }

    // Update is called once per frame
    void FixedUpdate () {
        if (boss)
        {
            gameObject.GetComponent<Text>().text = "Boss Health: " + (boss.gameObject.GetComponent<HealthScript>().getHealth()).ToString();
        }
        else
        {
            gameObject.GetComponent<Text>().text = "Boss Health: 0";
        }
    }
}
