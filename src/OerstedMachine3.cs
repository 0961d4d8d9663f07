using UnityEngine;
using System;

/// <summary>
/// При нажатии на плюс или минус батарейки электроны выстраиваются в соответсвующем направлении
/// в зависимости от того какая полярность у батарейки, вокруг проводника создается магнитное поле
/// в зависимости от полярности магнитного пола - по разному вращается компас
/// при нажатии на компас - он переворачивается
/// при нажатии на магнитное поле - мы видим эталонные силовые линии магнитного поля
/// </summary>
public class OerstedMachine3 : MonoBehaviour {

    public GameObject plusWireElectrons;
    public GameObject plusConductorElectrons;

    public GameObject minusWireElectrons;
    public GameObject minusConductorElectrons;

    public OerstedMachine2Switcher switcher;
    public OerstedMachine2Battery battery;
    public OerstedMachine3Compass compass;

    public GameObject magneticFieldCircle1;
    public GameObject magneticFieldCircle2;
    public GameObject magneticFieldCilynder;

    public GameObject artificialNorth;

    //Стартует, когда элементы сцены подключены
    public Action onRun = () => { };

    private Quaternion magneticCircleRotationPLUS = Quaternion.Euler(0, 90, 90);
    private Quaternion magneticCircleRotationMINUS = Quaternion.Euler(0, -90, 90);

    private bool magneticCilindrState;

    private bool isRunStarted = false;

    // Use this for initialization
    void Start () {
        switcher.onSwitch += (obj) => OnSwitch(obj);
        battery.onStartChange += () => OnStartBatteryChange();
        battery.onEndChange += () => OnEndBatteryChange();

        magneticFieldCircle1.GetComponent<ClickOnObject>().action += () => ClickOnMagneticCircle();
        magneticFieldCircle2.GetComponent<ClickOnObject>().action += () => ClickOnMagneticCircle();
        magneticFieldCilynder.GetComponent<ClickOnObject>().action += () => ClickOnMagneticCircle();
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    /// <summary>
    /// Запускаем/останавливаем анимацию электронов в соответсвии с состоянием выключателя
    /// </summary>
    /// <param name="_switch"> состояние выключателя </param>
    private void OnSwitch(bool _switch)
    {
        if (_switch)
        {
            StartAnimations();
        }
        else
        {
            StopAnimations();
        }
        CheckStarted();
    }

    /// <summary>
    /// Запускает анимацию по всем условиям
    /// * Анимация электронов
    /// * Вращение компаса
    /// * Линии маг. пооля
    /// * Веротная стрелка для компаса
    /// </summary>
    private void StartAnimations()
    {
        //Анимация электронов
        var WireEle = GetWireElectronsGameObject();
        WireEle.animation.Play();
        WireEle.SetActive(true);

        var ConductorEle = GetConductorElectronsGameObject();
        ConductorEle.animation.Play();
        ConductorEle.SetActive(true);

        //Система магнитных кругов
        magneticFieldCircle1.SetActive(true);
        magneticFieldCircle2.SetActive(true);

        magneticFieldCircle1.transform.localRotation = GetMagneticCircleRotation();
        magneticFieldCircle2.transform.localRotation = GetMagneticCircleRotation();

        magneticFieldCilynder.SetActive(magneticCilindrState);

        //Компас и стрелка
        if (battery.IsPlus)
        {
            if (compass.IsDown)
            {
                compass.ArrowToNorth();
            }
            else
            {
                compass.ArrowToSouth();

            }
        }
        else
        {
            if (compass.IsDown)
            {
                compass.ArrowToSouth();
            }
            else
            {
                compass.ArrowToNorth();
            }
        }
    }

    /// <summary>
    /// Останавливает анимации всех объектов
    /// </summary>
    private void StopAnimations()
    {
        //Анимация электронов
        var WireEle = GetWireElectronsGameObject();
        WireEle.animation.Stop();
        WireEle.SetActive(false);

        var ConductorEle = GetConductorElectronsGameObject();
        ConductorEle.animation.Stop();
        ConductorEle.SetActive(false);

        //Система магнитных кругов
        magneticFieldCircle1.SetActive(false);
        magneticFieldCircle2.SetActive(false);

        magneticFieldCilynder.SetActive(false);

        compass.ArrowToStandart();

    }

    /// <summary>
    /// При начале перезапуска батарейки - отстанавливаем анимации если магнит запущен
    /// </summary>
    private void OnStartBatteryChange()
    {
        if (switcher.IsSwitched)
        {
            StopAnimations();
        }
    }

    /// <summary>
    /// При конце перезапуска батарейки - запускаем анимации если магнит запущен
    /// </summary>
    private void OnEndBatteryChange()
    {
        if (switcher.IsSwitched)
        {
            StartAnimations();
        }
    }

    /// <summary>
    /// Возвращает ссылку на объект с электронами в проводе
    /// </summary>
    /// <returns></returns>
    private GameObject GetWireElectronsGameObject()
    {
        if (battery.IsPlus) return plusWireElectrons;
        else return minusWireElectrons;
    }

    /// <summary>
    /// Возвращает ссылку на объект с электронами в соленоиде
    /// </summary>
    /// <returns></returns>
    private GameObject GetConductorElectronsGameObject()
    {
        if (battery.IsPlus) return plusConductorElectrons;
        else return minusConductorElectrons;
    }
    private Quaternion GetMagneticCircleRotation()
    {
        if (battery.IsPlus) return magneticCircleRotationPLUS;
        else return magneticCircleRotationMINUS;
    }

    /// <summary>
    /// при нажатии переключаем состояние цилиндра и запонимаем состояние
    /// </summary>
    private void ClickOnMagneticCircle()
    {
        magneticFieldCilynder.SetActive(!(magneticFieldCilynder.active));
        magneticCilindrState = magneticFieldCilynder.active;
    }

    private void CheckStarted()
    {
        if (!isRunStarted)
        {
            onRun();
            isRunStarted = true;

        }
    }
}
