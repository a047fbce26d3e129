using System;
using System.Collections.Generic;

/// <summary>
/// A part of the split device and the outlines that highlight it.
/// </summary>
[Serializable]
public class DeviceSplitEntity
{
    public string deviceEntityName;
    public List<string> highEntityNameList = new List<string>();
}
