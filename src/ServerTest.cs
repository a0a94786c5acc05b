using UnityEngine;

public class ServerTest : MonoBehaviour
{

    private void Start ()
    {
        // Story id is fixed for this test; the success flag is ignored and only the JSON is
        // logged.
        string storyId = "4";
        var callback = new System.Action<bool, string>((s1, json1) => {
                                                        Debug.Log("Levels: " + json1);
                                                       });
        ServerManager.GetLevelsByStoryId(storyId, callback);
	}
	
}
