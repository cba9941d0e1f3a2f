using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Button handler. Single mode replaces every open scene with Map.
    /// </summary>
    public void ClickedPlay()
    {
        SceneManager.LoadScene("Map", LoadSceneMode.Single);
    }
}
