using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncSceneTransfer : MonoBehaviour
{
    public string sceneName;

    AsyncOperation async;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(loadSceneAsync());
    }

    /// <summary>
    /// The load continues in the background after this coroutine ends. It stops short of activation
    /// until Transfer is called.
    /// </summary>
    IEnumerator loadSceneAsync()
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false;//자동으로 씬 이동하는것 막아놓기

        yield return null;
    }

    public void Transfer()
    {
        async.allowSceneActivation = true;
    }
}
