/*
 * Wraps Unity scene loading so that only one asynchronous load runs at a time and one additive
 * scene can be stepped back. LoadScene sets _isLoading and records the request. The sceneLoaded
 * callback clears the flag and raises LoadedScene with the recorded data. UnloadScene restores the
 * previous entry, and the unload callback raises LoadedScene again with the scene that is now
 * current.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace BelviLin.Scene
{
    [Serializable]
    public struct SceneData
    {
        public string sceneName;
        public SceneType sceneType;
        public bool loadAdditionally;

        /// <summary>
        /// Never assigned, so None is default(SceneData): a null name, the default type and a
        /// single load.
        /// </summary>
        public static readonly SceneData None;
    }
    
    public class SceneManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to wake; later instances remove only this component.
        /// </summary>
        public static SceneManager I { get; private set; }
        private SceneData? _lastSceneDataToLoad;
        private SceneData? _currentSceneDataToLoad;
        private bool _isLoading;

        public Action<SceneData> LoadedScene;
        
        private void Awake()
        {
            if (I != null)
            {
                Debug.LogWarning("Multiple InputManagers");
                Destroy(this);
                return;
            }
            I = this;
            DontDestroyOnLoad(this);
        }

        private void Start()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
            UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloaded;
        }
        

        public void LoadScene(SceneData sceneData)
        {
            // A request is dropped while a load is pending or when it names the scene already
            // current, so repeated calls start no duplicate loads.
            if (_isLoading || (_currentSceneDataToLoad.HasValue && _currentSceneDataToLoad.Value.sceneName.Equals(sceneData.sceneName)))
            {
                return;
            }
            _isLoading = true;
            if (sceneData.loadAdditionally)
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneData.sceneName, LoadSceneMode.Additive);
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneData.sceneName);
            }
            
            // Keeps one step of history, so UnloadScene can step back once; a single load replaces
            // every scene, so there is nothing to step back to.
            _lastSceneDataToLoad = sceneData.loadAdditionally ? _currentSceneDataToLoad : null;
            _currentSceneDataToLoad = sceneData;
        }

        public void UnloadScene()
        {
            // Example: a single load of A and then an additive load of B leave last A and current
            // B. This call unloads B and makes A current, and a second call returns here because
            // last is now null.
            if (!_lastSceneDataToLoad.HasValue || _isLoading)
            {
                return;
            }

            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(_currentSceneDataToLoad.Value.sceneName);
            _currentSceneDataToLoad = _lastSceneDataToLoad;
            _lastSceneDataToLoad = null;

        }

        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene,LoadSceneMode loadMode)
        {
            // Any loaded scene clears the flag, not only the one LoadScene requested.
            _isLoading = false;
            
            if (_currentSceneDataToLoad.HasValue)
            {
                LoadedScene?.Invoke(_currentSceneDataToLoad.Value);
            }
        }

        private void OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
        {
            LoadedScene?.Invoke(_currentSceneDataToLoad ?? SceneData.None);
        }
    }
}
