/*
 * Singleton that builds the gaming scene. Show loads the GameScenes prefab asynchronously, takes
 * an instance from the pool, and shows and wires up its Counter, GameConsoleArray and PolyNav2D.
 */
using Framework;

using UnityEngine;

public class GamingRoom : Singleton<GamingRoom>
{
    public GameObject ScenesGo { get; set; }

    public Counter Counter { get; set; }
    public GameConsoleArray GameConsoleArray { get; set; }

    public PolyNav2D PolyNav2D { get; private set; }

    public void Show()
    {
        GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.GameUI, "GameScenes", (go) =>
        {
            ScenesGo = GameEntry.PoolModule.GetPool(go, null);
            Counter = ScenesGo.GetComponentInChildren<Counter>();
            Counter.Show();
            GameConsoleArray = ScenesGo.GetComponentInChildren<GameConsoleArray>();
            GameConsoleArray.Show();
            // Counter and PolyNav2D stay null until this callback runs, and SpecialPerson.Awake
            // reads both.
            PolyNav2D = FindObjectOfType<PolyNav2D>();
        });
    }

    public Transform FindGameConsoleSeat(int seatIndex, int SeatDir)
    {
        // Either index at -1 returns null instead of a seat.
        if(seatIndex == -1) return null;
        if(SeatDir == -1) return null;

        return GameConsoleArray.gameConsoleArray[seatIndex].SeatPointArray[SeatDir];
    }
}
