/*
 * Loads four asset bundles through ResourceManager when enabled, then plays one audio clip and
 * instantiates one prefab under the canvas. The bundles are unloaded when the object is destroyed.
 */
using UnityEngine;

public class LoadBundleTest : MonoBehaviour
{
	public RectTransform canvas;
    public PlayAudio playAudio;

    private string[] _bundles = new string[] {
        "test_audio",
        "character_avatars",
        "test_level",
        "test_anim"
    };
    
    private void OnEnable() 
    {
        ResourceManager.GetBundles(
            // fail
            err => {Debug.LogError(err);},
            // set progress
            p=>{Debug.Log("progress: " + p);},
            // on loaded
            OnLoaded, 
            // bundles to load
            _bundles);
    }

    private void OnLoaded()
	{
		Debug.Log("Loaded");

        // Called by ResourceManager as the on-loaded callback; the asset names are looked up in
        // the bundles listed above.
        playAudio.clip   = ResourceManager.LoadAsset<AudioClip>("suitcase");
        playAudio.Play();

        GameObject prefab = ResourceManager.LoadAsset<GameObject>("test_anim_prefab");
        Instantiate(prefab, canvas);
	}

    private void OnDestroy() 
    {
        ResourceManager.UnloadCurrentBundles();    
    }
}
