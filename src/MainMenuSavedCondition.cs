using UnityEngine;


public class MainMenuSavedCondition : MonoSingleton<MainMenuSavedCondition>
{
    [SerializeField]
    public MainMenuParser.Conditions conditions;
    public float scrollBarValue = 0;

    #region MonoBehaviour implementation

    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
    #endregion
}
