/*
 * Routes Escape, which is the Android back button in Unity, to a stack of callbacks: only the most
 * recently added listener runs, and OnBackWhileEmptyListeners runs when there are none. Nothing
 * fires until the saved tutorial-complete flag is set. The listener list is static, so it lives
 * across scene loads until it is cleared. AddListener skips duplicates and requires an instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HardwareButtonService : ASingleton<HardwareButtonService>
{
    public static List<Action> 	OnBackButtonClickedListeners 	= new List<Action>();
    public Action 				OnBackWhileEmptyListeners;

    protected override void Awake()
    {
        // Skipped outside play mode, so editor-time creation neither registers the instance nor
        // renames it.
        if (!Application.isPlaying)
            return;

        base.Awake();
        if (this != null)
        {
            gameObject.name = "HardwareButtonService";
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && CanUseBackButton())
        {
            if (OnBackButtonClickedListeners.Count > 0)
            {
                int index = OnBackButtonClickedListeners.Count -1;
                // Firing does not remove the listener, so each press calls it again until its
                // owner calls RemoveListener.
                OnBackButtonClickedListeners[index]();
            }
            else if (OnBackWhileEmptyListeners != null)
            {
                OnBackWhileEmptyListeners();
            }
        }
    }

    public bool CanUseBackButton()
    {
        if (!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.isTutorialCompleted)
        {
             return false;
        }

        return true;
    }

    public static void AddListener(Action onBackButtonCallback)
    {
        if (!Application.isPlaying)
            return;

        if (HardwareButtonService.Instance)
        {
            // Delegates are compared by equality, so the same method on the same target is added
            // once.
            int itemIndex = OnBackButtonClickedListeners.FindIndex(p => p == onBackButtonCallback);
            if (itemIndex == -1)
                OnBackButtonClickedListeners.Add(onBackButtonCallback);
        }
    }

    public static void RemoveListener(Action onBackButtonCallback = null)
    {
        if (!Application.isPlaying)
            return;

        if (HardwareButtonService.Instance)
        {
            if (onBackButtonCallback != null)
            {
                OnBackButtonClickedListeners.Remove(onBackButtonCallback);
            }
            else
            {
                // Calling with no argument clears every listener.
                OnBackButtonClickedListeners.Clear();
            }
        }
    }
	
    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
 
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
 
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
    }
}
