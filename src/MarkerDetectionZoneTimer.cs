using UnityEngine;
using System;

/// <summary>
/// Класс для отслеживания эмулятора кроко на детекционном маркере
/// </summary>
public class MarkerDetectionZoneTimer : MonoBehaviour {

    private bool isRunning;

    /// <summary>
    /// Максимальное время отслеживания
    /// </summary>
    private float timeChecking;

    /// <summary>
    /// Минимальное время отслеживания
    /// </summary>
    private float sureWaitTime;

    /// <summary>
    /// Какие значения нужно считать когда анимация уже запущена.Какие здесь хранятся значения время эмуляции на маркере или
    /// время отсутствия кроко 
    /// </summary>
    private bool check;

    /// <summary>
    /// При первом нажатия на кнопку измерить, происходит проверка, что детекционный маркер не находится на паттерне более чем Delay-значение
    /// </summary>
    private bool passDelay;

    /// <summary>
    /// Выполнять дейсвтия при запуске таймера
    /// </summary>
    public Action onAlarm = () => { };

    /// <summary>
    /// Выполнять действия при когда кросо на маркере  -  для защиты от случайного включения режима - за полсекунды положить кроко на маркер
    /// </summary>
    public Action onCheckingMoreThenDelay = () => { }; 

    //ВРЕМЯ НА КОТОРОЕ ПРОИСХОДИТ ПРОВЕРКА 
    private float delay =2;

    //УСТАНОВКА И ПОЛУЧЕНИЕ ЗНАЧЕНИЙ ДЛЯ ТАЙМЕРА
    //КАКУЮ ЧАСТЬ НУЖНО ПРОВЕРИТЬ ДО ТОГО КАК ЗАПУСТИТЬ ТАЙМЕР - МОЖНО НЕ ПРОВЕРЯТЬ ЕСЛИ КРОКО ВПОЛНЕ ВИДЕН

    public bool Check
    {
        get { return check; }
        set { check = value; }
    }

    public bool IsRunning
    {
        get { return isRunning; }
    }
	void Start ()
    {

	}
	void Update ()
    {
        if (IsRunning)
        {
            if (check)
            {

                sureWaitTime += Time.deltaTime;

                if (sureWaitTime > 1)
                {
                    onAlarm();
                    timeChecking = 0;
                    sureWaitTime = 0;

                };
            }
            else
            {
                if (!passDelay)
                {
                    timeChecking += Time.deltaTime;

                    if (timeChecking > delay)
                    {
                        onCheckingMoreThenDelay();
                        passDelay = true;
                    }

                    sureWaitTime = 0;
                }
            };



        }
	}

    /// <summary>
    /// Запустить таймер
    /// </summary>
    public void Run(float delay)
    {
        Clear();
        this.delay = delay;
        isRunning = true;
    }

    /// <summary>
    /// Очистка после работы таймера
    /// </summary>
    public void Clear()
    {
        isRunning = false;
        timeChecking = 0;
        sureWaitTime = 0;
        check = false;
        passDelay = false;
    }


}
