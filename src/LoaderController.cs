using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderController : MonoBehaviour 
{
    public string       introScene;
    public string       menuScene;

    // Use this for initialization
    void Start () 
    {
	    // Players who have not finished the intro, including on first launch when the key is
	    // missing, go to the intro scene.
	    if(PlayerPrefs.GetInt("intro_done",0) == 1)
        {
            SceneManager.LoadScene(menuScene);
        }
        else
        {
            SceneManager.LoadScene(introScene);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
