using System.Linq;
using UnityEngine;

/// <summary>
/// The SentenceTest debug scene (SentenceTest with its sentence and its dialog bubble, the canvas
/// previewing the speakers' avatars) and the LoadSceneWithDelay debug scene.
/// </summary>
public static partial class Scenes
{
	static partial void AddSentenceTest()
	{
		EngineHost.RegisterScene("SentenceTest", () =>
		{
			var canvas = Canvas();
			var preview = canvas.gameObject.AddComponent<IconPreview>();
			preview.icons = new[] { "avatar_mingming", "avatar_lanlan", "avatar_mia", "avatar_tom" }.Select(Resources.Load<Sprite>).ToArray();
			var test = Build.Node<SentenceTest>("SentenceTest", canvas);
			test.sentence = Object.Instantiate(Layout.Settings.sentencePrefab, canvas).GetComponent<SentenceController>();
			test.bubble = Object.Instantiate(Common.dialogBubblePrefab, canvas).GetComponent<DialogBubble>();
			test.dialogContent = new[]
			{
				new ContentPartData { text = "Hi,", translation = "你好，" },
				new ContentPartData { text = "I'm", translation = "我是" },
				new ContentPartData { text = "Mingming.", translation = "明明。" },
			};
		});
	}

	static partial void AddLoadSceneWithDelay()
	{
		EngineHost.RegisterScene("LoadSceneWithDelay", () => new GameObject("LoadSceneWithDelay").AddComponent<LoadSceneWithDelay>());
	}
}
