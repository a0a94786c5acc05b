/*
 * Test behaviour that requests the levels of one story from ServerManager on start and logs the
 * returned JSON, ignoring the success flag.
 */
using UnityEngine;

public class ServerTest : MonoBehaviour
{

    private void Start ()
    {
        string storyId = "4";
        var callback = new System.Action<bool, string>((success, json) => {
                                                        Debug.Log("Levels: " + json);
                                                       });
        ServerManager.GetLevelsByStoryId(storyId, callback);
	}
	
}
