/*
 * Секундомер лабораторных работ: Begin запускает его с нуля, Pause и Resume приостанавливают и
 * продолжают счёт, Stop останавливает, сохраняя время. Метка показывает время "мм:сс.сс".
 * Счёт идёт по игровому времени, так что пауза сцены (Time.timeScale = 0) останавливает и его.
 */
using UnityEngine;

public class Timer : MonoBehaviour, GUIManager.IGUIComponent
{
    private enum State { STOPPED, RUNNING, PAUSED }

    public UILabel timeLabel;

    private State state = State.STOPPED;
    //Время, набранное до последнего запуска
    private float accumulated = 0;
    //Момент последнего запуска
    private float startTime = 0;

    void Update()
    {
        UpdateLabel();
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
        UpdateLabel();
    }

    public void Begin()
    {
        accumulated = 0;
        startTime = Time.time;
        state = State.RUNNING;
        UpdateLabel();
    }

    public void Pause()
    {
        if (state != State.RUNNING)
            return;

        accumulated = GetCurrentTime();
        state = State.PAUSED;
        UpdateLabel();
    }

    public void Resume()
    {
        if (state != State.PAUSED)
            return;

        startTime = Time.time;
        state = State.RUNNING;
    }

    public void Stop()
    {
        accumulated = GetCurrentTime();
        state = State.STOPPED;
        UpdateLabel();
    }

    public float GetCurrentTime()
    {
        if (state == State.RUNNING)
            return accumulated + Time.time - startTime;
        return accumulated;
    }

    private void UpdateLabel()
    {
        float time = GetCurrentTime();
        int minutes = (int)(time / 60);
        timeLabel.text = string.Format("{0:00}:{1:00.00}", minutes, time - minutes * 60);
    }

    public void Default()
    {
        state = State.STOPPED;
        accumulated = 0;
        SetVisible(false);
    }
}
