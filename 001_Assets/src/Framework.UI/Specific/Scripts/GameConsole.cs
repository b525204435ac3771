/*
 * Holds a console's two seat points and its per-seat price displays, revealing a display when
 * coins are added and summing all of them on request.
 */
using UnityEngine;

public class GameConsole : Framework.MonoBase
{
    [SerializeField]
    public GamingPrice[] GamingPriceArray;

    public Transform[] SeatPointArray{get; private set;}

    protected override void Awake()
    {
        base.Awake();
        SeatPointArray = new Transform[2];
        Transform seatPoint = transform.Find("SeatPoint");

        SeatPointArray[0] = seatPoint.Find("Left");
        SeatPointArray[1] = seatPoint.Find("Right");

        for (int i = 0; i < GamingPriceArray.Length; i++)
        {
            GamingPriceArray[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// seatDir indexes GamingPriceArray, so it must be below its length; the display is shown
    /// before the coins are added.
    /// </summary>
    public void AddCoin(int seatDir, int price, int money)
    {
        GamingPrice gamingPrice = GamingPriceArray[seatDir];
        gamingPrice.gameObject.SetActive(true);
        gamingPrice.AddCoin(price, money);
    }

    public (int, int) GetCoin()
    {
        int priceAmount = 0;
        int moneyAmount = 0;

        // E.g. per-seat (3, 10) and (2, 5) give (5, 15).
        for (int i = 0; i < GamingPriceArray.Length; i++)
        {
            (int, int) coin = GamingPriceArray[i].GetCoin();
            priceAmount += coin.Item1;
            moneyAmount += coin.Item2;
        }

        return (priceAmount, moneyAmount);
    }



}
