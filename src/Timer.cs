using UnityEngine;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour {

    public GameObject _image;
	// Use this for initialization
	void Start () {
        //延迟四秒
        Invoke("Loader",4);

    }
	
	// Update is called once per frame
	void Update () {
	 _image.transform.Rotate(0,0,Time.deltaTime*100);
	}
    /// <summary>
    /// Invoked by name from Start; renaming this method silently stops the scene change.
    /// </summary>
    public void Loader()
    {
        // Loads build index 1 after the four-second delay.
        SceneManager.LoadScene(1);
    }
}
