/*
 * One advert ID entry from the channel advert response, matched by source_type.
 */
using System;

[Serializable]
public class AdvertIDData
{
    public string source_info;
    
    public string source_type;
    
    public string application_id;
}
