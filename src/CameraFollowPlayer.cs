using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFollowPlayer : MonoBehaviour {
    public GameObject target;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        if (target)
        {
            Vector3 pos = target.transform.position;
            // Keeps the camera 10 units behind the 2D plane so the sprites stay in front of it.
            pos.z = -10;
            transform.position = pos;
        }

        // Jump reloads the Map scene at any time.
        if (Input.GetAxis("Jump") != 0) {
            SceneManager.LoadScene("Map", LoadSceneMode.Single);
        }
    }
}
