using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;


using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// Кнопки демо-режима
/// </summary>
public class DemoButtons : MonoBehaviour, GUIManager.IGUIComponent
{
	/// <summary> Показывать кнопку Предыдущий </summary>
	public bool ShowPreviousButton;
	/// <summary> Показывать кнопку Перезагрузить </summary>
	public bool ShowReplayButton;
	/// <summary> Показывать кнопку Следующий </summary>
	public bool ShowNextButton;
	/// <summary> Показывать кнопку Закрыть </summary>
	public bool ShowCloseButton;

	/// <summary> Ссылка на кнопку Предыдущий </summary>
	public GameObject PreviousButton;
	/// <summary> Ссылка на кнопку Перезагрузить </summary>
	public GameObject ReplayButton;
	/// <summary> Ссылка на кнопку Следующий </summary>
	public GameObject NextButton;
	/// <summary> Ссылка на кнопку Закрыть </summary>
	public GameObject CloseButton;

	/// <summary> Предыдущее значение ShowPreviousButton, если они были изменены - перерасчет </summary>
	private bool oldShowPreviousButton;
	/// <summary> Предыдущее значение ShowReplayButton, если они были изменены - перерасчет </summary>
	private bool oldShowReplayButton;
	/// <summary> Предыдущее значение ShowNextButton, если они были изменены - перерасчет </summary>
	private bool oldShowNextButton;
	/// <summary> Предыдущее значение ShowCloseButton, если они были изменены - перерасчет </summary>
	private bool oldShowCloseButton;

	/// <summary> Отступ между кнопками </summary>
	public float HorizontalPadding = 10;
	/// <summary> Предыдущее значение HorizontalPadding, если они были изменены - перерасчет </summary>
	private float oldHorizontalPadding = 10;


	/// <summary> Действие при нажатии на кнопку Предыдущий </summary>
	public Action PreviousButtonAction = delegate {};
	/// <summary> Действие при нажатии на кнопку Перезагрузить </summary>
	public Action ReplayButtonAction = delegate {};
	/// <summary> Действие при нажатии на кнопку Следующий </summary>
	public Action NextButtonAction = delegate {};
	/// <summary> Действие при нажатии на кнопку Закрыть </summary>
	public Action CloseButtonAction = delegate {};


	/// <summary>
	/// Ширина кнопки
	/// </summary>
	private float buttonWidth = 128f;

	/// <summary>
	/// Следующее имя сцены для загрузки
	/// </summary>
	string sceneToLoad = string.Empty;

	// Update is called once per frame
	void Update ()
	{ 
		if (CheckChanged()) {
			RecalculatePositions();
		}
	}

	// если переключается хоть одна кнопка - перерасчет
	bool CheckChanged ()
	{
		if (oldShowPreviousButton != ShowPreviousButton ||
			oldShowCloseButton != ShowCloseButton ||
			oldShowNextButton != ShowNextButton ||
			oldShowReplayButton != ShowReplayButton ||
			oldHorizontalPadding != HorizontalPadding)
		{
			oldShowPreviousButton = ShowPreviousButton;
			oldShowCloseButton = ShowCloseButton;
			oldShowNextButton = ShowNextButton;
			oldShowReplayButton = ShowReplayButton;
			oldHorizontalPadding = HorizontalPadding;

			return true;
		}

		return false;
	}

	// перерасчет положений кнопок
	void RecalculatePositions ()
	{
		// делается это в следующем порядке:
		// 1. Делаем видимыми\невидимыми каждую кнопку, согласно настройкам
		PreviousButton.SetActive(ShowPreviousButton);
		CloseButton.SetActive(ShowCloseButton);
		NextButton.SetActive(ShowNextButton);
		ReplayButton.SetActive(ShowReplayButton);

		// 2. Перерасчет положений кнопок
		//		1) Получаем все видимые кнопки в порядке:
		//		Предыдущий, Перезагрузить, Следующий, Закрыть
		List<GameObject> visibleButtons = GetVisibleButtons ();
		if (visibleButtons.Count == 0)
			return;

		//		2) Размещаем в центре, согласно порядку кнопок
		//		2.1) количество кнопок не четное
		if (visibleButtons.Count % 2 == 1) {
			// находим центральный элемент
			var middle = visibleButtons.Count / 2;

			// пробегаем циклом и размещаем слева или справа
			for (int i = 0; i < visibleButtons.Count; i++) {

				// если центральный - ставим по центру
				if (i == middle) {
					visibleButtons [i].transform.localPosition = new Vector3 (0, 0, 0);
				} else {
					// дельта метров
					int diff = Math.Abs (middle - i);
					// если на левой стороне - будем ставить в отрицательную сторону
					diff = i < middle ? diff : -diff;

					// сама дельта в метрах
					var localX = (buttonWidth + HorizontalPadding) * -diff;
					visibleButtons [i].transform.localPosition = new Vector3 (localX, 0, 0);
				}
			}
		// 2.2) количество кнопок четное 
		} else {
			// находим 2 центральных элемента
			// четное размещение, значит два элемента, первый располагается слева, второй справа
			int middleLeftIndex = visibleButtons.Count / 2 - 1;
			int middleRighIndex = middleLeftIndex + 1;

			// смещение
			var middleOffset = buttonWidth / 2f + HorizontalPadding / 2f;

			// размещаем левую сторону
			for (int i = middleLeftIndex; i >= 0; i--) {
				// если последний элемент левой стороны, то ставим его по оффсету
				if (i == middleLeftIndex) {
					visibleButtons [i].transform.localPosition = new Vector3 (-middleOffset, 0, 0);

				// если не первый, то считаем как обычно
				} else {
					// дельта метров + среднее расстояние + сам оффсет
					int diff = Math.Abs (middleLeftIndex - i);
					var localX = (buttonWidth * 1.5f + HorizontalPadding) * -diff - HorizontalPadding / 2;
					visibleButtons[i].transform.localPosition = new Vector3(localX, 0, 0);
				}
			}

			// размещаем правую сторону
			for (int i = middleRighIndex; i < visibleButtons.Count; i++) {
				// если первый элемент правой стороны, то ставим его по оффсету
				if (i == middleRighIndex) {
					visibleButtons [i].transform.localPosition = new Vector3 (middleOffset, 0, 0);

				// если не первый, то считаем как обычно
				} else {
					// дельта метров + среднее расстояние + сам оффсет
					int diff = Math.Abs (middleRighIndex - i);
					var localX = (buttonWidth * 1.5f + HorizontalPadding) * diff + HorizontalPadding / 2;
					visibleButtons [i].transform.localPosition = new Vector3 (localX, 0, 0);
				}
			}
		}
	}

	// получает все видимые кнопки
	List<GameObject> GetVisibleButtons ()
	{
		// фильтруем видимые
		return GetAllButtons().FindAll(x=>x.active);
	}

	// все кнопки в списке
	List<GameObject> GetAllButtons ()
	{
		return new List<GameObject> { PreviousButton, ReplayButton, NextButton, CloseButton };
	}

	#region IGUIComponent implementation

	/// <summary>
	/// Свойство видимости
	/// </summary>
	/// <value>Если <c>true</c>, то видимый.</value>
	public bool Visible
	{
		get { return gameObject.active; }
		set { 
			if (value) {
				sceneToLoad = LoadNextSceneName ();
				ShowNextButton = sceneToLoad != string.Empty;
				Debug.Log ("Scene to load = " + sceneToLoad);
			}

			if (value && !BaseSettings<InterfaceSettings>.Instance.ShowDemoControls.Value) {
				gameObject.SetActive (false);
			} else {
				gameObject.SetActive (value);
			}
		}
	}

	#endregion

	#region Click button

	public void ClickOnPreviousButton() {
		PreviousButtonAction ();
	}

	public void ClickOnReplayButton() {
		ReplayButtonAction ();
		GUIManager.Instance.SceneLoaderGui.LoadLevel (Application.loadedLevel);
	}

	public void ClickOnNextButton() {
		NextButtonAction ();
		GUIManager.Instance.SceneLoaderGui.LoadLevel (sceneToLoad);
	}

	public void ClickOnCloseButton() {
		CloseButtonAction ();
	}

	#endregion

	void Next() {
		// метод заглушка
	}

	/// <summary>
	/// Загружает следующее по List имя сцены
	/// </summary>
	string LoadNextSceneName ()
	{
		XmlDocument m_xmldoc = new XmlDocument();

		// считываем xml контент из xmlstorage
		m_xmldoc.LoadXml (GUIXMLStorage.Instance.itemListXML.text);

		// выбираем текущую сцену
		string xPath = "MainMenu/Work[@scene='" + Application.loadedLevelName + "']";
		XmlNode node = m_xmldoc.SelectSingleNode(xPath);

		if (node == null)
			return string.Empty;

		if (node.Attributes["section_id"] == null)
			return string.Empty;

		if (node.Attributes["level"] == null)
			return string.Empty;

		if (node.Attributes["id"] == null)
			return string.Empty;

		string section_id = node.Attributes["section_id"].Value;
		string level = node.Attributes["level"].Value;
		string id = node.Attributes["id"].Value;

		string xPathQuery =
			"MainMenu/Work[@kind='dem' " +
				"and @section_id='" + section_id + "' " +
				"and @available='true'" +
				"" +
			"]";

		// выбираем следующую сцену
		XmlNodeList selectedNodes = 
			m_xmldoc.SelectNodes(xPathQuery);
		Debug.Log ("Founded " + selectedNodes.Count + " results");

		// дальше выбираем следующую сцену
		int currentId = int.Parse(id);

		// если текущая сцена последняя - берем первую 
		List<MainMenuParser.Work> result = 
			new List<MainMenuParser.Work>();

		// парсим сцены
		foreach (XmlNode item in selectedNodes) {
			MainMenuParser.Work work = MainMenuParser.ParseWorkNode (item);
			result.Add (work);
		}

		//	сортируем по id
		List<MainMenuParser.Work> works =
			result
				.OrderBy (x => x.id)
					.ToList ();

		if (works.Count == 0)
			return string.Empty;

		// находим текущую позицию
		var index = 
			works
				.FindIndex (x => x.id == currentId);

		if (works.Count > 1 && index < works.Count - 1)
			return works [index + 1].scene;

		return works [0].scene;
	}

	/// <summary>
	/// Default this instance.
	/// </summary>
	public void Default ()
	{
		Visible = false;

		PreviousButtonAction = delegate {};
		ReplayButtonAction = delegate {};
		NextButtonAction = delegate {};
		CloseButtonAction = delegate {};
	}
}
