using UnityEngine;

/// <summary>
/// Компонент расположение кнопок навигации по компонентам
/// </summary>
public class ComponentButtonPanelController : MonoBehaviour
{
	/// <summary>
	/// Таблица с кнопками
	/// </summary>
	UITable table;
	/// <summary>
	/// Все ComponentButton
	/// </summary>
	ComponentButton[] allButton;
	/// <summary>
	/// Привязка к верхнему краю
	/// </summary>
	UIAnchor anchor;

	// инициализация
	void Awake ()
	{
		table = GetComponent<UITable> ();
		allButton = GetComponentsInChildren<ComponentButton> (true);

		anchor = GetComponent<UIAnchor> ();

		foreach (ComponentButton item in allButton) {
			if (item.onVisibleChange != null) {
				item.onVisibleChange = OnVisibleChange;
			} else {
				item.onVisibleChange += OnVisibleChange;
			}
		}
	}

	// изменилась видимость одной из кнопок?
	void OnVisibleChange (bool visible = false) {
		table.Reposition ();

		// получаем размер таблицы
		Bounds tableBounds 
			= NGUIMath
			.CalculateRelativeWidgetBounds (GUIManager.Instance.transform, table.transform, false);

		// для того, что бы анимация не наезжала друг на друга
		anchor.pixelOffset = new Vector2 ( anchor.pixelOffset.x, tableBounds.extents.y);
	}

	// Use this for initialization
	void Start ()
	{
		OnVisibleChange ();
	}

	// Update is called once per frame
	void Update ()
	{}
}
