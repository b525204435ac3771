/*
 * Income record that ADServer serializes to JSON, encrypts and uploads.
 */
using System;

[Serializable]
public class AdvertIncomeFlowRsa
{
    public string ad_type;
    
    // 渠道应用广告位置ID
    public string type;
    
    public string ad_price;
    
    public string ad_currency;
    
    public string note;
    
    public string user_id;
    
    public string reward_name;
    
    public string code;
    
    public string extra;
}
