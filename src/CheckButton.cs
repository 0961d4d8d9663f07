using System;

using UnityEngine;

/// <summary>
/// Чекбокс
/// </summary>
public class CheckButton : MonoBehaviour
{
	/// <summary> Спрайт при true имя </summary>
	private const string TRUE_SPRITE = "check_button_true";
    
    /// <summary> Спрайт при false имя </summary>
    private const string FALSE_SPRITE = "check_button_false";
    
    /// <summary> Значение чекбокса </summary>
    public bool Value;
    
    /// <summary> Предыдущее значение </summary>
    private bool oldValue;
    
    /// <summary> событие - изменение значения; можно в префабе назначить стороние событие при уже готовой инициализации </summary>
    public Action valueChange = delegate {};

	void Start()
	{
	}

	// изначально отрисовываем и задаем соответствующий спрайт
	public void InitValue(bool init)
	{
		Value = init;
		oldValue = init;

		UISprite sprite = GetComponent<UISprite> ();
		sprite.spriteName = Value ? TRUE_SPRITE : FALSE_SPRITE;
	}

    // если значение различается, то обновляем значение чекбокса
    void Update()
    {
        if (oldValue != Value)
        {
            ValueChange();
            oldValue = Value;
        }
    }

    // если значение изменилось
    void ValueChange()
    {
        UISprite sprite = GetComponent<UISprite>();
        sprite.spriteName = Value ? TRUE_SPRITE : FALSE_SPRITE;

        // вызываем внешнее событие
        valueChange();
    }

	// если кликаем - инвертируем значение
	void OnClick()
	{
		Value = !Value;
	}
}
