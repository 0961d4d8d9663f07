using UnityEngine;

//ДЛЯ УМЕНЬШЕНИЯ КОЛИЧЕСТВА КЛАССОВ БЫЛО РЕШЕНО СДЕЛАТЬ ОТДЕЛЬНУЮ МОДУЛЬНУЮ СБОРКУ ДО ТЕХ ПОР ПОКА ПНЕЛЬ НЕ БУДЕТ СОДЕРЖАТЬ
//СЛИШКИМ МНОГО КОДА

/// <summary>
/// Вспомогательный класс, для работы с детекционной панелью
/// </summary>
public class MarkerDetectionZoneUtils : MonoBehaviour
{
    /// <summary>
    /// Фоновая текстура  в центре детекционной панели 
    /// </summary>
    private UISprite back;

    /// <summary>
    /// Данный класс инициализирует панель детекции
    /// </summary>
    private MarkerDetectionZone zone;

    /// <summary>
    /// Флаг, определяющий была ли выполнена инициализация пенели детекции
    /// </summary>
    private bool isInit;
    	void Start ()
	{
        Init();
	}

    void Init()
    {
        back = GetComponent<UISprite>();
        zone = GetComponent<MarkerDetectionZone>();
        isInit = true;
    }	

	void Update ()
	{
	}


    /// <summary>
    /// Определяет находится ли кроко в зоне измерения основываясь на положения обьекта MarkerObject установленный в редакторе
    /// </summary>
    public bool IsMarkerInZone()
    {
        if (!isInit)
        {
            Init();
        }

        Camera cam = ARManager.instance.GetComponent<Camera>();

        MarkerObject mo = zone.AllMarkerBeheviour.Find(x => x.MarkerNum == zone.MarkerToCheck);

        var pix = cam.WorldToScreenPoint((mo.MarkerPosition)) + new
        Vector3(-Screen.width/2f, -Screen.height/2f, 0);


        float posx = pix.x; 
        float posy = pix.y;


        bool x1 = posx > -(back.width/2f);
        bool x2 = posx < (back.width/2f);

        bool y1 = posy > -(back.height/2f);
        bool y2 = posy < (back.height/2f);
        return x1 && x2 && y1 && y2 && mo.MarkerDetected;
    }

    /// <summary>
    /// Проверяет какая стратегия будет использоваться для детекции на взависимости от того управляет ли 
    /// ObjectSwitcher обьектом или нет
    /// </summary>
    public void CheckMarkerDetectionStrategy()
    {
        if (!isInit)
        {
            Init();
        }

        
        MarkerObject marker = zone.AllMarkerBeheviour.Find(x => x.MarkerNum == zone.MarkerToCheck);

        if (marker != null)
        {
            var switcher = marker.GetComponent<ObjectSwitcher>();

            if (switcher == null)
            {
                switcher = marker.GetComponentInChildren<ObjectSwitcher>();
            }

            if (switcher == null)
            {
                zone.MarkerDetectionStrategy = new MarkerDetectionStrategyWithoutSwitcher(zone);
            }
            else
            {
                zone.MarkerDetectionStrategy = new MarkerDetectionStrategyWithSwitcher(zone); 
            }
        }

    }

    /// <summary>
    /// Активировать все ObjectSwitcher 
    /// </summary>
    public void ActivateAllSwitchers()
    {
        foreach (var mo in zone.AllMarkerBeheviour)
        {
            ObjectSwitcher switcher = mo.GetComponent<ObjectSwitcher>();

            if (switcher == null)
            {
                switcher = mo.GetComponentInChildren<ObjectSwitcher>();
            };
            if (switcher != null)
            {
                switcher.Activate();
            }
            mo.HideObject = false;
        }
    }

    /// <summary>
    /// Активировать обьект при детекции на маркере , который начинает симулирольвать нажатия клавиши 
    /// E для симулирования работы лабораторной.
    /// 
    /// Демонстрационные задания это задания, у которых только одно состояние и их невозможно выключить или включить. По
    /// этому для них при детекции маркера запускается симуляция нажатия клавиш.
    /// </summary>
    public void ActivateDemo()
    {
        GameObject logic = GameObject.Find("logic");
        if (logic != null)
        {

            PlayMakerFSM fsm = logic.GetComponent<PlayMakerFSM>();
            if (fsm != null)
            {
                fsm.enabled = true;
            }
        }
    }


}
