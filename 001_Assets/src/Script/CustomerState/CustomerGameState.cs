/*
 * Walks the customer to the console seat given by IndexData and then shows a game icon that the
 * player taps to start a timed play session. When the timer completes, the seat is released and
 * the customer moves to CustomerLeave with the same indices, which triggers the payout. With
 * automatic service on, the tap is simulated either once the icon sprite loads or when the
 * "AutomaticService" event fires while the icon is still showing. Enter also starts play on the
 * customer system and shows bubble 1, and Exit removes both listeners.
 */
using UnityEngine;
using Framework;
using UnityEngine.EventSystems;

public class CustomerGameState : CustomerStateBase
{
    private IndexData indexData;

    private Transform targetPos;

    public CustomerGameState(Customer customer) : base(customer)
    {

    }

    public override string StateName => "CustomerGame";

    public override void Enter(object param)
    {
        base.Enter(param);

        Customer.Agent.OnDestinationReached += OnDestinationReached;

        MainEntry.EventModule.AddListener("AutomaticService", OnAutomaticServiceEvent);
        indexData = (IndexData)param;
        // seatIndex selects the console and seatDir selects one of its sides.
        targetPos = Singleton<GamingRoom>.Instance.FindGameConsoleSeat(indexData.seatIndex, indexData.seatDir);

        Customer.Agent.SetDestination(targetPos.position);

        Customer.CustomerSystem.StartPlayGame();

        SystemManager.BubbleSystem.GetCustomerBubble(Customer.BubblePos,1);
    }
    public override void Exit()
    {
        base.Exit();
        Customer.Agent.OnDestinationReached -= OnDestinationReached;

        MainEntry.EventModule.RemoveListener("AutomaticService", OnAutomaticServiceEvent);
    }
    private void OnAutomaticServiceEvent ()
    {
        // An active icon means the session has not started yet, so this check stops a started game
        // from being started twice.
        if (Customer.CustomerItem.Tran_GameBg.gameObject.activeSelf)
        {
            Customer.CustomerItem.Tran_GameBg.gameObject.SetActive(false);
            OnStartGameClick(null,null);
        }
    }
    private void OnDestinationReached()
    {
        Customer.IsGame = true;
        // Snaps the customer to the exact seat point so it does not stay wherever the agent
        // stopped.
        Customer.transform.position = targetPos.position;
        Vector3 scale = Vector3.one;
        // seatDir 0 keeps the default facing; any other value sets the x scale to -1, mirroring
        // the sprite.
        scale.x = indexData.seatDir == 0 ? 1 : -1;
        Customer.transform.localScale = scale;

        // The UI item is placed in screen space, so the world anchor is projected through the main
        // camera.
        Customer.CustomerItem.transform.position = Camera.main.WorldToScreenPoint(Customer.ItemPos.position);

        Customer.CustomerItem.Tran_GameBg.gameObject.SetActive(true);

        // The sprite loads through a callback, and the auto-start check runs only after the sprite
        // is assigned.
        MainEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.SA_Sprite, Customer.GameInfo.DWCGameItem.game_icon, (Sprite sprite) =>
        {
            Customer.CustomerItem.Img_Game.sprite = sprite;
            if (Customer.CustomerSystem.AutomaticService())
            {
                Customer.CustomerItem.Tran_GameBg.gameObject.SetActive(false);
                OnStartGameClick(null, null);
            }
        });

        // In the manual path, tapping the icon runs the same handler that the automatic paths
        // call.
        EventTriggerListener.Get(Customer.CustomerItem.Img_Game.gameObject).onClick = OnStartGameClick;
    }
    /// <summary>
    /// The automatic paths call this with null arguments, which the method never reads.
    /// </summary>
    private void OnStartGameClick(GameObject go, PointerEventData eventData)
    {
        MainEntry.SoundModule.AePlay("Button");
        Customer.CustomerItem.Tran_GameBg.gameObject.SetActive(false);

        Customer.CustomerItem.Tran_CDBg.gameObject.SetActive(true);

        // Play time comes from cook_time. On success the seat is released before the customer
        // switches to leaving.
        Customer.GamingRoomSystem.Game(Customer.GameInfo.DWCGameItem.cook_time, Customer.CustomerItem.Img_CD, (bool isGameOk) => {
            if (isGameOk)
            {
                Customer.CustomerItem.Tran_CDBg.gameObject.SetActive(false);
                Customer.GamingRoomSystem.GameOk(indexData.seatIndex, indexData.seatDir);
                CutState("CustomerLeave", indexData);
            }
        });
    }
}
