/*
 * Loads a scene asynchronously, by build index or by name, and shows a progress percentage. The
 * child widgets stay hidden until loading has lasted longer than MAX_TIME_OF_WAITING, and they are
 * hidden again once loading ends. LoadLevel ignores calls while a load is running. The coroutine
 * holds scene activation back until progress reaches 0.9, then shows 100% and lets the switch
 * happen.
 */
using System.Collections.Generic;

using UnityEngine;


public class SceneLoaderGUI : MonoBehaviour, GUIManager.IGUIComponent
{
    public UISprite innerLayer;
    public UILabel percentageLabel;

    private AsyncOperation async = null;
    private bool isLoading = false;
    private float currentTimeOfWaiting = 0.0f;

    /// <summary>
    /// Keeps its default of 0 here, so the first loading frame with a positive deltaTime already
    /// exceeds it.
    /// </summary>
    private float MAX_TIME_OF_WAITING;

    #region MonoBehaviour implementation

    void Start()
    {
    }

    void Update()
    {
        if (isLoading)
        {
            currentTimeOfWaiting += Time.deltaTime;
            // The first child's activeSelf stands for the whole group, so the object needs at
            // least one child.
            if (currentTimeOfWaiting > MAX_TIME_OF_WAITING && transform.GetChild(0).gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
                for (int i = 0; i < transform.childCount; ++i)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (currentTimeOfWaiting != 0)
            {
                currentTimeOfWaiting = 0;
            }
            if (transform.GetChild(0).gameObject.activeSelf == true)
            {
                for (int i = 0; i < transform.childCount; ++i)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion

    public bool IsLoading
    {
        get { return isLoading; }
    }


    public void LoadLevel(object level)
    {
        if (isLoading)
        {
            return;
        }

        // Set before the coroutine starts; only the coroutine clears it, on every exit path.
        isLoading = true;
        StartCoroutine("LoadLevelHandle", level);
    }


    System.Collections.IEnumerator LoadLevelHandle(object source)
    {
        // Any argument other than an int or a string clears the flag and ends without loading.
        if (source is int || source is string)
        {
            if (source is int)
            {
                async = Application.LoadLevelAsync((int)source);
            }
            if (source is string)
            {
                async = Application.LoadLevelAsync((string)source);
            }

            if (async != null)
            {
                // With activation held back, Unity stops progress at 0.9 and isDone stays false,
                // so the 0.9 check is what ends the loop.
                async.allowSceneActivation = false;
                while (!async.isDone)
                {
                    percentageLabel.text = "Загрузка... " + (int)(async.progress * 100.0f) + "%";

                    if (async.progress >= 0.9f)
                    {
                        break;
                    }

                    yield return 0;
                }

                percentageLabel.text = "Загрузка... " + 100 + "%";
                async.allowSceneActivation = true;
                // Waits until the scene has activated before clearing the loading state.
                yield return async;

                async = null;
                isLoading = false;
            }
            else
            {
                isLoading = false;
                yield return 0;
            }
        }
        else
        {
            isLoading = false;
            yield return 0;
        }
    }

    #region GUIManager.IGUIComponent implementation

    public void Default()
    {
    }

    #endregion
}
