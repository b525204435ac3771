/*
 * Wallet operations over the archived BaseInfo, which Enter takes from ArchiveSystem, so
 * subclasses must call base.Enter before using them. Each successful change saves the archive and
 * dispatches an update event.
 */
using UnityEngine;
using Framework;

public class BaseSystem : SystemBase
{
    public BaseInfo BaseInfo { get; private set; }
    private ArchiveSystem archiveSystem;
    public override void Enter()
    {
        base.Enter();

        archiveSystem = SystemManager.ArchiveSystem;

        BaseInfo = archiveSystem.BaseInfo;
    }
    public bool ChangeCoin(int coin)
    {
        // Spending more than the balance is refused and leaves it unchanged; for example Coin 30
        // with coin -50 returns false.
        if (coin < 0 && BaseInfo.Coin < Mathf.Abs(coin))
        {
            return false;
        }

        BaseInfo.Coin += coin;
        if (BaseInfo.Coin<0)
        {
            BaseInfo.Coin=0;
        }
        archiveSystem.SaveBaseInfoArchive();
        GameEntry.EventModule.Dispatch(EventString.UpdateCoin);
        return true;
    }
    public int GetCoinSpread(int coin)
    {
        // Shortfall to afford coin: a price of 100 with 70 held gives 30; a negative result is the
        // surplus.
        return Mathf.Abs(coin) - GetCoin();
    }
    public int GetCoinAbsSpread(int coin)
    {
        return Mathf.Abs(GetCoinSpread(coin));
    }
    public int GetCoin()
    {
        return BaseInfo.Coin;
    }
    public bool ChangeRed(int red)
    {
        if (red < 0 && BaseInfo.Red < Mathf.Abs(red))
        {
            return false;
        }
        BaseInfo.Red += red;
        if (BaseInfo.Red<0)
        {
            BaseInfo.Red=0;
        }
        archiveSystem.SaveBaseInfoArchive();
        GameEntry.EventModule.Dispatch(EventString.UpdateRedpack);
        return true;
    }
    public int GetRed()
    {
        return BaseInfo.Red;
    }
    public int GetVedioCurrency()
    {
        return MainEntry.ServerModule.PersonalInfo.VideoCoin;
    }
}
