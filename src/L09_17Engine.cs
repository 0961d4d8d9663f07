using UnityEngine;

public class L09_17Engine : MonoBehaviour {

	public GameObject dozimetr;
	public GameObject planePaper;
	public GameObject planePlumbum;
	public GameObject dotRayCast;
	public DozimetrLogic dozimetrLogic;
	public bool activateResetObject; // кнопка сброса
	private int clickNamber; // переменная, которая хранит значение кликов для клавиш->
	public bool activatePaper; // активация преграды в виде бумаги
	public bool activatePlumbum; // активация преграды в виде свинцового кирпича

	void Start () 
	{
	
	}
	

	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.LeftArrow)||Input.GetKeyDown(KeyCode.RightArrow))
		{
			clickNamber = clickNamber + 1; // увеличиваем клики, для того чтобы проверить их суммум
			if (clickNamber > 2) 
			{
				clickNamber = 0; // обнуление значения кликов
			}
			CheckObject (clickNamber); // проверка наличия объекта в пространстве
		}

		if (activateResetObject == true) 
		{
			ResetObject ();
			activateResetObject = false;
		}
	}

	void CheckObject(int i)
	{
		switch (i) 
		{
		case 0:
			planePaper.SetActive (false);
			planePlumbum.SetActive (false);
			activatePaper = false;
			activatePlumbum = false;
			break;
		case 1:
			planePaper.SetActive (true);
			planePlumbum.SetActive (false);
			activatePaper = true;
			activatePlumbum = false;
			break;
		case 2:
			planePaper.SetActive (false);
			planePlumbum.SetActive (true);
			activatePaper = false;
			activatePlumbum = true;
			break;
		}
	}

	public void ResetObject()
	{
		clickNamber = 0;
		CheckObject (0);
		dozimetrLogic.paperDozimerValue = 0;
		dozimetrLogic.plumbumDozimetrValue = 0;
	}
}
