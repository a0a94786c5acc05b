using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers the scene and prefab builders share: objects with a RectTransform, texts, buttons.</summary>
public static class Build
{
	public static GameObject Node(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	public static T Node<T>(string name, Transform parent = null) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "", int fontSize = 30)
	{
		var label = Node<Text>(name, parent);
		label.text = text;
		label.fontSize = fontSize;
		return label;
	}

	/// <summary>A button with its label; the scene's persistent listener is wired as target.method(arguments).</summary>
	public static Button Button(string name, Transform parent, string text, UnityEngine.Object target = null, string method = null, params object[] arguments)
	{
		var button = Node<Button>(name, parent);
		Node<Image>("Background", button.transform);
		if (text != null) Label("Text", button.transform, text);
		if (target != null) button.onClick.AddPersistentListener(target, method, arguments);
		return button;
	}

	/// <summary>A settings asset or prefab registered under its Resources path.</summary>
	public static T Asset<T>(string path, Func<T> build) where T : UnityEngine.Object
	{
		var asset = EngineHost.BuildAsset(build);
		EngineHost.RegisterAsset(path, asset);
		return asset;
	}
}
