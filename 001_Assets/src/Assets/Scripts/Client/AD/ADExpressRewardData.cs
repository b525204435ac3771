/// <summary>
/// Serializable ad reward record filled from the create-advert response. Its code and extra fields
/// are sent back when the view is checked.
/// </summary>
[System.Serializable]
public class ADExpressRewardData
{
    public string user_id;
    
    public string code;
    
    public string reward_amount;
    
    public string reward_name;
    
    public string extra;

    public ADExpressRewardData() { }

    public ADExpressRewardData(ADExpressRewardData tmpData)
    {
        user_id = tmpData.user_id;
        code = tmpData.code;
        reward_amount = tmpData.reward_amount;
        reward_name = tmpData.reward_name;
        extra = tmpData.extra;
    }
}
