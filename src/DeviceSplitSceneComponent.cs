/*
 * When the framework starts it, records each listed part's local position, rotation and scale
 * under its entity name. DeviceSplitInit writes those saved values back, so parts moved since then
 * return to their starting pose. Both marked methods are reached through ListenerFrameComponent by
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using VallezaFramework;

/// <summary>
/// 拆解状态场景部件：the split parts, and their reset to the pose they had at the start.
/// </summary>
public class DeviceSplitSceneComponent : SceneComponent
{
    public List<DeviceSplitEntity> deviceSplitEntityList = new List<DeviceSplitEntity>();
    private readonly Dictionary<string, Vector3[]> _startPoses = new Dictionary<string, Vector3[]>();

    public override void StartComponent()
    {
        foreach (var deviceSplitEntity in deviceSplitEntityList)
        {
            Transform device = GetEntity<Transform>(deviceSplitEntity.deviceEntityName);
            // A repeated entity name keeps its last entry's pose. The lookup needs
            // EntityItem.GatherEntities to have run, which GameEntry does before StartComponent.
            _startPoses[deviceSplitEntity.deviceEntityName] = new[] { device.localPosition, device.localEulerAngles, device.localScale };
        }
    }

    [AddListenerEvent]
    public List<DeviceSplitEntity> GetDeviceSplitEntityList()
    {
        // Returns the component's own list, so a caller's changes alter it.
        return deviceSplitEntityList;
    }

    [AddListenerEvent]
    public void DeviceSplitInit()
    {
        foreach (var startPose in _startPoses)
        {
            Transform device = GetEntity<Transform>(startPose.Key);
            device.localPosition = startPose.Value[0];
            device.localEulerAngles = startPose.Value[1];
            device.localScale = startPose.Value[2];
        }
    }
}
