/*
 * Coordinates marker detection in a scene. On Awake and on each scene load it rebuilds the list of
 * MarkerObject instances, lets the utils component pick a strategy, and wires the timer callbacks.
 * Scenes whose name starts with "D" are demos: they hide the markers and start the timer, while
 * other scenes activate every switcher at once. While the timer runs in a demo, Update tells it
 * each frame whether the marker is inside the zone. After the marker stays inside for more than a
 * second, onAlarm hides the panel, runs onDetect and the strategy, and re-enables the measure
 * button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Основной класс в месте детекции
/// </summary>
public class MarkerDetectionZone : MonoBehaviour, GUIManager.IGUIComponent
{
    public MarkerDetectionBackGenerator BackGenerator;
    public MarkerDetectionZoneView MarkerDetectionZoneView;
    public MarkerDetectionZoneUtils Utils;
    public MarkerDetectionZoneTimer timer;

    public interface IMarkerDetectionStrategy 
    {
        void OnLevelWasLoaded();
        void OnMarkerDetection();
    }

    /// <summary>
    /// Для определения нужно ли детектировать еще раз
    /// </summary>
    private bool isDemo;

    /// <summary>
    /// Стратегия детекции маркера
    /// </summary>
    public IMarkerDetectionStrategy MarkerDetectionStrategy;

    /// <summary>
    /// Номер маркера для детекции
    /// </summary>
    public int MarkerToCheck { get; set; }

    /// <summary>
    /// Дейсвтия при детекции маркера
    /// </summary>
    public Action onDetect = () => { };

    /// <summary>
    /// Список всех маркеров на сцене этого задания. Если не демо задание,то обычно 
    /// список с одним элементом.
    /// </summary>
    private List<MarkerObject> allMarkerBeheviour = new List<MarkerObject>();

    public List<MarkerObject> AllMarkerBeheviour
    {
        get { return allMarkerBeheviour; }
    }
    
    //на все повторные загрузки сцен
    void OnLevelWasLoaded(int level)
    {
        Init();
    }
    void Awake()
    {
        Init();
    }

	void Init () 
    {
        // Each scene starts fresh: listeners from the previous scene are dropped and marker 0
        // becomes the one checked.
        onDetect = () => { };
        MarkerToCheck = 0;
        AllMarkerBeheviour.Clear();
        allMarkerBeheviour = FindObjectsOfType<MarkerObject>().ToList();


        // The strategy must be chosen before CheckItemType, which calls it in demo scenes. If no
        // marker numbered 0 exists, whatever strategy was set before stays in place.
        Utils.CheckMarkerDetectionStrategy();
        CheckItemType();

        timer.onAlarm = () =>
        {
            // Clearing first stops the timer, so Update stops polling. The panel is hidden before
            // the strategy shows the marker.
            timer.Clear();
            EnableAll(false);
            
           
            onDetect();
            MarkerDetectionStrategy.OnMarkerDetection();

            if (isDemo)
            {
                Utils.ActivateDemo();
            }

            GUIManager.Instance.MeasureButton.SetEnable(true);
        };

        // Fires once the timer has run longer than its delay without the marker in the zone; only
        // then does the detection panel appear.
        timer.onCheckingMoreThenDelay = () =>
        {
            EnableAll(true); 
        };
	}

    private void CheckItemType()
    {
        isDemo = Application.loadedLevelName.StartsWith("D");

        if (isDemo)
        {
            // Demo scenes hide the markers through the strategy and start the timer with a 2
            // second delay.
            MarkerDetectionStrategy.OnLevelWasLoaded();
            StartChecking(2);
        }
        else
        {
            // Non-demo scenes skip detection: every marker is shown at once and its switcher
            // activated.
            Utils.ActivateAllSwitchers();
        }
    }

   

    void Update()
    {
        // Polling happens only in demo scenes, with a running timer and at least one marker.
        if (!isDemo || !timer.IsRunning || AllMarkerBeheviour.Count<= 0)
        {
            return;
        }

        timer.Check = Utils.IsMarkerInZone();
    }
    
	
    /// <summary>
    /// Запуск процесса детекции с определенной задержкой
    /// </summary>
    /// <param name="delay"></param>
    public void StartChecking(float delay = 2)
	{

        // A running timer is not restarted, so repeated calls do not reset its counts; MainScene
        // and SplashScreenScene never start detection.
        if (timer.IsRunning || Application.loadedLevelName == "MainScene" || Application.loadedLevelName == "SplashScreenScene")
        {
            return;
        }

        timer.Run(delay);
	}

    

    public void Default()
    {
        onDetect = () => { };
    }


    private void EnableAll(bool enable)
    {
       MarkerDetectionZoneView.EnableAll(enable);
        BackGenerator.gameObject.SetActive(enable);

        if (enable)
        {
            BackGenerator.UiTexture.MakePixelPerfect();
            BoxCollider coll = BackGenerator.gameObject.GetComponent<BoxCollider>();
            // The collider matches the texture's pixel size after MakePixelPerfect, with zero
            // depth.
            coll.size = new Vector3(BackGenerator.UiTexture.width, BackGenerator.UiTexture.height, 0);

            // While the panel is shown, the measure hotkey is disabled; hiding the panel clears
            // the restriction.
            GUIManager.Instance.KeyHandler.DisableHotKeys = KeyHandler.DisableHotKey.MEASURE_BUTTON;
        }
        else
        {
            GUIManager.Instance.KeyHandler.DisableHotKeys = KeyHandler.DisableHotKey.NONE;
        }

        

    }
}
