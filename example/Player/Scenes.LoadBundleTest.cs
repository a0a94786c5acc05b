using UnityEngine;

/// <summary>The LoadBundleTest debug scene: LoadBundleTest with a PlayAudio and the canvas the loaded prefab goes under.</summary>
public static partial class Scenes
{
	static partial void AddLoadBundleTest()
	{
		EngineHost.RegisterScene("LoadBundleTest", () =>
		{
			var canvas = Canvas();
			var test = Build.Node<LoadBundleTest>("LoadBundleTest", canvas);
			test.canvas = (RectTransform)canvas;
			test.playAudio = Build.Node<PlayAudio>("PlayAudio", canvas);
		});
	}
}
