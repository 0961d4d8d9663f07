using UnityEngine;

/// <summary>
/// Конкретная реализация сценария для "Демонстрация теплопроводности".
/// Выполняет реиницализацию основных параметров состояния сцены, а именно:<br />
/// кол-во партиклей.
/// </summary>
public class Demo_transcalency : MonoBehaviour {
	
	   public ParticleEmitter[] flame_element;
	   public Light flame_light;
       public string work_animation = "Take 001";
	   public string idle_animation = "idle";
	
	
	public void Start () 
	{
		flame_light.enabled = false;
		
		animation.playAutomatically = false;
		foreach (ParticleEmitter x in flame_element)
			x.emit = false;
		animation.Play (idle_animation);
	}
	
	/// <summary>
	/// выполняет регулирование.
	/// </summary>
	public void Exec ()
	{
		flame_light.enabled = true;
		foreach (ParticleEmitter x in flame_element)
			x.emit = true;
		animation.Play ( work_animation );
	}

}
