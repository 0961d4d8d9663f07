using UnityEngine;

/// <summary>
/// Класс для отображения и включения детекционной панели для мобильной версии
/// </summary>
public class MarkerDetectionZoneView : MonoBehaviour
{

    /// <summary>
    /// Анимация для детекционной панели
    /// </summary>
    private UISpriteLerp lerp;

    /// <summary>
    /// Надпись под черной панелью
    /// </summary>
    private UILabel label;
    public UISprite Border;

    /// <summary>
    /// Лого в середине панели
    /// </summary>
    public UISprite logo;
    
    /// <summary>
    /// Класс для адаптации панели под разные разрешения
    /// </summary>
    private MarkerDetectionZoneScaler scaler;

    /// <summary>
    /// Фоновая текстура  в центре детекционной панели 
    /// </summary>
    private UISprite back;

    
    void Start ()
    {
        lerp = GetComponent<UISpriteLerp>();
        label = GetComponentInChildren<UILabel>();
	    scaler = GetComponent<MarkerDetectionZoneScaler>();
        back = GetComponent<UISprite>();
	}


    void Update ()
	{
	    
	}

    /// <summary>
    /// Включение и выключение панели детекции
    /// </summary>
    public void EnableAll(bool enable)
    {
        label.enabled =enable;
        logo.enabled = enable;
        Border.enabled =enable;

        scaler.enabled = enable;
        lerp.enabled = enable;
        back.enabled = enable;
    }
}
