/*
 * Declares loading of Unity assets, either by name within a named bundle or by a path, and loading
 * of scenes, with each result handed to a completion callback.
 */
using System;
using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement.api
{
	public interface IAssetProvider
	{
		void LoadAsset<T>(string assetName, string assetBundleName, Action<T> onComplete) where T : UnityEngine.Object;

		void LoadAsset<T>(string assetPath, Action<T> onComplete) where T : UnityEngine.Object;

		bool IsAssetLoading(string assetName, string assetBundleName);

		void LoadScene(string sceneName, Action onComplete);

		void LoadSceneSilent(string sceneName, Action onComplete);
	}
}
