/*
 * Shows a fading overlay while scenes change, reacting to the static SceneSwitchEventHandler
 * actions and subscribing only while enabled. A full switch fades the overlay in, unloads one
 * loaded scene, loads the target additively and makes it active, then fades out and hides the
 * overlay camera. Enter and exit requests only show or hide the overlay with a fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceenSwitchUI : MonoBehaviour
{
    public CanvasGroup UI;
    public Camera camera;
    /// <summary>
    /// Set while a switch coroutine runs; switch requests that arrive meanwhile are dropped, not
    /// queued.
    /// </summary>
    private bool hastCoroutine;

    private void OnEnable()
    {
        SceneSwitchEventHandler.SwitchScenes += OnSwitchScenes;
        SceneSwitchEventHandler.EnterSwitch += EnterSwitchScenes;
        SceneSwitchEventHandler.ExitSwitch += ExitSwitchScenes;
    }

    private void OnDisable()
    {
        SceneSwitchEventHandler.SwitchScenes -= OnSwitchScenes;
        SceneSwitchEventHandler.EnterSwitch -= EnterSwitchScenes;
        SceneSwitchEventHandler.ExitSwitch -= ExitSwitchScenes;
    }

    private void EnterSwitchScenes(int targetScene)
    {
        StartCoroutine(EnterSwitch(targetScene));
    }

    private void ExitSwitchScenes(int targetScene)
    {
        StartCoroutine(ExitSwitch(targetScene));
    }

    private void OnSwitchScenes(int targetScene, bool isOpenSolutionLibrary)
    {
        if (hastCoroutine == false)
        {
            hastCoroutine = true;
            StartCoroutine(SwitchScenes(targetScene, isOpenSolutionLibrary));
        }
    }

    /// <summary>
    /// 进入场景
    /// </summary>
    /// <param name="targetScene"></param>
    public System.Collections.IEnumerator EnterSwitch(int targetScene)
    {
        camera.gameObject.SetActive(true);
        // The overlay's canvas sort order is 4 while shown and -1 while hidden, as set in
        // ExitSwitch and at the end of a switch.
        UI.GetComponentInParent<Canvas>().sortingOrder = 4;
        yield return Fade(1f);
    }

    /// <summary>
    /// 退出场景时 反显test 场景
    /// </summary>
    /// <param name="targetScene"></param>
    /// <returns></returns>
    public System.Collections.IEnumerator ExitSwitch(int targetScene)
    {
        camera.gameObject.SetActive(false);
        UI.GetComponentInParent<Canvas>().sortingOrder = -1;
        yield return Fade(0f);
    }

    /// <summary>
    /// 场景切换
    /// </summary>
    /// <param name="targetScene">目标场景的</param>
    private System.Collections.IEnumerator SwitchScenes(int targetScene, bool isOpenSolutionLibrary)
    {   
        // If the overlay is already visible, for example after EnterSwitch, the switch only waits
        // one second instead of fading in again.
        if (UI.alpha == 0)
        {
            camera.gameObject.SetActive(true);
            UI.GetComponentInParent<Canvas>().sortingOrder = 4;
            yield return Fade(1f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        
        // The scene to unload is the first loaded scene whose build index is not 2; if every
        // loaded scene has index 2, the active scene is used.
        var currentScene = SceneManager.GetActiveScene();
        if (SceneManager.sceneCount > 0)
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                var scene = SceneManager.GetSceneAt(i);
                if (scene.buildIndex != 2)
                {
                    currentScene = scene;
                    break;
                }
            }
        }
        yield return SceneManager.UnloadSceneAsync(currentScene);
        yield return LoadSceneSetActive(targetScene);
        yield return Fade(0f);
        UI.GetComponentInParent<Canvas>().sortingOrder = -1;
        camera.gameObject.SetActive(false);
        // Only a switch to scene 0 with the library flag set opens the person home panel with its
        // solution store toggle on.
        if (targetScene == 0 & isOpenSolutionLibrary)
        {
            UIManger.Instance.OpenPanel<PersonHomePanel>().SolutionStoreBtn.isOn = true;
        }
        hastCoroutine = false;
    }

    private System.Collections.IEnumerator LoadSceneSetActive(int sceneIndex)
    {
        yield return SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);
        // The newly loaded scene is taken to be the last entry in the scene list, and it becomes
        // the active scene.
        SceneManager.SetActiveScene(SceneManager.GetSceneAt(SceneManager.sceneCount - 1));
    }

    private System.Collections.IEnumerator Fade(float targetAlpha)
    {
        UI.blocksRaycasts = true;
        // At 1 alpha per second, a full fade from 0 to 1 takes about one second; MoveTowards lands
        // exactly on the target, so the loop ends, and raycasts stay blocked until it does.
        float speed = 1f;
        while (!Mathf.Approximately(UI.alpha, targetAlpha))
        {
            UI.alpha = Mathf.MoveTowards(UI.alpha, targetAlpha, speed * Time.deltaTime);
            yield return null;
        }

        UI.blocksRaycasts = false;
    }
}
