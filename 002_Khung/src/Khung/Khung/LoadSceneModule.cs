/*
 * Loads a scene asynchronously on a coroutine hosted by GameEntry and mirrors its progress on an
 * Image fill, so SetBar must be called before LoadAsyncScene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Framework
{
    /// <summary>
    /// 场景加载模块：异步加载场景并刷新进度条
    /// </summary>
    public class LoadSceneModule : ModuleBase
    {
        private Image m_Bar;

        public void SetBar(Image bar)
        {
            m_Bar = bar;
        }

        public void LoadAsyncScene(string sceneName, Action callback)
        {
            GameEntry.MonoBehaviour.StartCoroutine(LoadScene(sceneName, callback));
        }

        private IEnumerator LoadScene(string sceneName, Action callback)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
            while (!operation.isDone)
            {
                m_Bar.fillAmount = operation.progress;
                yield return null;
            }
            // Unity reports at most 0.9 for progress while the scene activates, so the bar is set
            // to 1 explicitly once loading is done.
            m_Bar.fillAmount = 1;
            callback?.Invoke();
        }
    }
}
