using UnityEngine;
using HutongGames.PlayMaker;


public class ECPlaymakerBridge : MonoBehaviour
{
    public PlayGround playground;

    // Автомат лабораторной и его события ошибок цепи (PlaygroundActions.SetErrorEvents)
    public Fsm fsm;
    public FsmEvent wrongConnectionEvent;
    public FsmEvent shortCircuitEvent;
    public FsmEvent unknownErrorEvent;

    // Use this for initialization
    void Start()
    {
        playground = GetComponent<PlayGround>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SendError(FsmEvent error)
    {
        if (fsm != null)
        {
            fsm.Event(error);
        }
    }
}
