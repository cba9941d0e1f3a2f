using UnityEngine;
using UnityEngine.SceneManagement;

public class PepeScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Touching the player ends the game by replacing the scene with Victory.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            SceneManager.LoadScene("Victory", LoadSceneMode.Single);
        }
    }
}
