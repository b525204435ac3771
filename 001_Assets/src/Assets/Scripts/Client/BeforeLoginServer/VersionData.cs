/*
 * Version check response data: a list of pushed versions plus game version details.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class VersionData
{
    public List<PushVersionData> PushVersion;

    public GameVersionData GameVersion;
}
