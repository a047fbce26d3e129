/*
 * Drives the scored assembly exercise. StartAssembly resets a per-part score table, makes every
 * part in deviceEntityNameList grabbable, moves each from Vector3.one out to its scatterPosition,
 * and hooks a release handler for each part name. When a part is released within
 * deviceAssemblyDistance of its targetPosition, OnAssemblyCorrect locks it in place, removes its
 * handler and scores it by comparing its list index with a running placement counter, so list
 * order is the expected assembly order. GetAssemblyScore hands out the score table, and
 * EndAssembly hides the target markers.
 */
using System.Collections.Generic;
using DG.Tweening;
using System;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.UI.BoundsControl;
using Microsoft.MixedReality.Toolkit.Utilities;
using UnityEngine;

/// <summary>
/// 考核模式场景中，装配模块业务 
/// </summary>
public class AssessmentModeDeviceAssemblySceneComponent : SceneComponent
{
    /// <summary>
    /// List order sets both the expected assembly order and each part's key in assemblyScore; each
    /// deviceEntityName must match a case label in StartAssembly and OnAssemblyCorrect for the part
    /// to be scorable.
    /// </summary>
    public List<PracticeModeDeviceAssemblySceneComponent.DeviceAssemblyEntity>
        deviceEntityNameList = new List<PracticeModeDeviceAssemblySceneComponent.DeviceAssemblyEntity>();

    // 装配距离
    [SerializeField] private float deviceAssemblyDistance = 0.1f;
    /// <summary>
    /// Counts the placements made so far in this run; it rises by one on every successful
    /// placement, whichever part it was, and is compared with the placed part's list index.
    /// </summary>
    public int currentDeviceAssemblyIndex;
    //装配是否正确
    public bool isDeviceAssemblyCorrect;
    // 总分
    public float fullScore;
    /// <summary>
    /// Maps list index to the score that part earned; StartAssembly fills keys 0 to Count - 1 with
    /// 0, so a part that is never placed keeps a zero.
    /// </summary>
    public Dictionary<int, float> assemblyScore = new Dictionary<int, float>();

    public override void StartComponent()
    {
    }

    [AddListenerEvent]
    private async void StartAssembly()
    {
        // Clearing before refilling lets StartAssembly run again without Add throwing on keys from
        // the previous run.
        assemblyScore.Clear();
        //初始化得分列表
        for (int i = 0; i < deviceEntityNameList.Count; i++)
        {
            assemblyScore.Add(i, 0);
        }
        //初始化所有装配实体
        foreach (var deviceAssemblyEntity in deviceEntityNameList)
        {
            GameObject deviceEntity = GetEntity<EntityItem>(deviceAssemblyEntity.deviceEntityName).gameObject;
            if (deviceEntity == null)
            {
                Debug.LogError("未找到设备实体：" + deviceAssemblyEntity.deviceEntityName);
                continue;
            }
            // Re-enabling manipulation, bounds and collider makes parts grabbable again after a
            // previous run in which OnAssemblyCorrect disabled them.
            GetEntity<ObjectManipulator>(deviceAssemblyEntity.deviceEntityName).enabled = true;
            GetEntity<BoundsControl>(deviceAssemblyEntity.deviceEntityName).enabled = true;
            GetEntity<BoxCollider>(deviceAssemblyEntity.deviceEntityName).enabled = true;
            // Each part jumps to Vector3.one and then tweens to its scatterPosition over 0.5 s.
            GetEntity<EntityItem>(deviceAssemblyEntity.deviceEntityName).transform.localPosition = Vector3.one;
            // The target marker shows the user where the part goes; OnAssemblyCorrect hides it
            // once that part is placed, and EndAssembly hides all of them.
            DisplayEntity(true, deviceAssemblyEntity.targetEntity);
            //关闭所有高亮实体的描边
            for (int i = 0; i < deviceAssemblyEntity.highEntityNameList.Count; i++)
            {
                GetEntity<MeshOutline>(deviceAssemblyEntity.highEntityNameList[i]).enabled = false;
            }
            // Awaiting per part staggers the tweens. Because this method is async void, its caller
            // resumes at the first await, and the counter reset and handler hooks below run only
            // after the last part's delay.
            await UniTask.Delay(TimeSpan.FromMilliseconds(0.1f));
            deviceEntity.transform.DOLocalMove(deviceAssemblyEntity.scatterPosition, 0.5f);
        }

        // Resetting after all parts are scattered starts the order check again from the first list
        // entry.
        currentDeviceAssemblyIndex = 0;
        //默认为正确装配
        isDeviceAssemblyCorrect = true;
        // Each part gets its own named handler so that exactly that handler can be removed once
        // the part is placed. Handlers left from an earlier showing are cleared first.
        foreach (var deviceAssemblyEntity in deviceEntityNameList)
        {
            GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                .As<InteractableOnPressReceiver>().OnRelease.RemoveAllListeners();
            switch (deviceAssemblyEntity.deviceEntityName)
            {
                case "DZ":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnDZRelease);
                    break;
                case "BG":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnBGRelease);
                    break;
                case "ZC1":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnZC1Release);
                    break;
                case "ZC2":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnZC2Release);
                    break;
                case "FCH":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnFCHRelease);
                    break;
                case "FZ":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnFZRelease);
                    break;
                case "ZCXZJ":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnZCXZJRelease);
                    break;
                case "FZYG":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnFZYGRelease);
                    break;
                case "YL":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnYLRelease);
                    break;
                case "DJ":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnDJRelease);
                    break;
                case "BT":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnBTRelease);
                    break;
                case "ZFX":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnZFXRelease);
                    break;
                case "ZCYG":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnZCYGRelease);
                    break;
                case "LZQ":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnLZQRelease);
                    break;
                case "BZ":
                    GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                        .As<InteractableOnPressReceiver>().OnRelease.AddListener(OnBZRelease);
                    break;
                // A name without a case still has its handlers cleared and is scattered, but gets
                // no release handler, so it can never be placed or scored in this run.
                default:
                    Debug.LogError("未找到设备实体：" + deviceAssemblyEntity.deviceEntityName);
                    break;
            }
        }
    }

    [AddListenerEvent]
    private void EndAssembly()
    {
        // Only the target markers change here; part positions and manipulation state stay as they
        // are until the next StartAssembly.
        foreach (var deviceAssemblyEntity in deviceEntityNameList)
        {
            DisplayEntity(false, deviceAssemblyEntity.targetEntity);
        }
    }

    #region 释放事件

    private void OnDZRelease()
    {
        // Each handler looks up its part's list entry by name and passes it on, so all placement
        // logic lives in OnAssemblyCorrect.
        OnAssemblyCorrect(GetDeviceAssemblyEntity("DZ"));
    }

    private void OnBGRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("BG"));
    }

    private void OnZC1Release()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("ZC1"));
    }

    private void OnZC2Release()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("ZC2"));
    }

    private void OnFCHRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("FCH"));
    }

    private void OnFZRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("FZ"));
    }

    private void OnZCXZJRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("ZCXZJ"));
    }

    private void OnFZYGRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("FZYG"));
    }

    private void OnYLRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("YL"));
    }

    private void OnDJRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("DJ"));
    }

    private void OnBTRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("BT"));
    }

    private void OnZFXRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("ZFX"));
    }

    private void OnZCYGRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("ZCYG"));
    }

    private void OnLZQRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("LZQ"));
    }

    private void OnBZRelease()
    {
        OnAssemblyCorrect(GetDeviceAssemblyEntity("BZ"));
    }

    #endregion

    /// <summary>
    /// 装配是否正确
    /// </summary>
    private void OnAssemblyCorrect(PracticeModeDeviceAssemblySceneComponent.DeviceAssemblyEntity deviceAssemblyEntity)
    {
        // Distance is measured in local space. A farther release is ignored and the handler stays
        // attached, so the user can move the part and try again; with the default 0.1, a part
        // released 0.08 away is placed and one 0.15 away is not.
        if (Vector3.Distance(GetEntity<EntityItem>(deviceAssemblyEntity.deviceEntityName).transform.localPosition, deviceAssemblyEntity.targetPosition) > deviceAssemblyDistance)
        {
            return;
        }
        // Removing only this part's handler stops later releases from placing and scoring it
        // again, while the other parts keep theirs.
        switch (deviceAssemblyEntity.deviceEntityName)
        {
            case "DZ":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnDZRelease);
                break;
            case "BG":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnBGRelease);
                break;
            case "ZC1":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnZC1Release);
                break;
            case "ZC2":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnZC2Release);
                break;
            case "FCH":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnFCHRelease);
                break;
            case "FZ":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnFZRelease);
                break;
            case "ZCXZJ":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnZCXZJRelease);
                break;
            case "FZYG":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnFZYGRelease);
                break;
            case "YL":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnYLRelease);
                break;
            case "DJ":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnDJRelease);
                break;
            case "BT":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnBTRelease);
                break;
            case "ZFX":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnZFXRelease);
                break;
            case "ZCYG":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnZCYGRelease);
                break;
            case "LZQ":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnLZQRelease);
                break;
            case "BZ":
                GetEntity<Interactable>(deviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                    .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnBZRelease);
                break;
            default:
                Debug.LogError("未找到设备实体：" + deviceAssemblyEntity.deviceEntityName);
                break;
        }

        // Disabling manipulation, bounds and collider locks the placed part. It is then snapped
        // exactly to targetPosition and targetRotation at unit scale, undoing any leftover offset
        // within tolerance and any scaling done through the bounds control.
        GetEntity<ObjectManipulator>(deviceAssemblyEntity.deviceEntityName).enabled = false;
        GetEntity<BoundsControl>(deviceAssemblyEntity.deviceEntityName).enabled = false;
        GetEntity<BoxCollider>(deviceAssemblyEntity.deviceEntityName).enabled = false;
        DisplayEntity(false, deviceAssemblyEntity.targetEntity);
        GetEntity<EntityItem>(deviceAssemblyEntity.deviceEntityName).transform.localPosition = deviceAssemblyEntity.targetPosition;
        GetEntity<EntityItem>(deviceAssemblyEntity.deviceEntityName).transform.localEulerAngles = deviceAssemblyEntity.targetRotation;
        GetEntity<EntityItem>(deviceAssemblyEntity.deviceEntityName).transform.localScale = Vector3.one;
        int deviceAssemblyIndex = GetDeviceAssemblyIndex(deviceAssemblyEntity.deviceEntityName);
        float score = 0;
        //只有之前的步骤都正确，本步骤才有分数，一旦出错之后都没有分数
        if (isDeviceAssemblyCorrect)
        {
            if (deviceAssemblyIndex == currentDeviceAssemblyIndex)
            {
                // Each part placed in order earns an equal share: with fullScore 100 and 15 parts,
                // each is worth about 6.67. With parts A, B, C, placing A first (index 0, counter
                // 0) scores; placing C next (index 2, counter 1) clears the flag and scores 0; B
                // then also gets 0.
                score = fullScore / deviceEntityNameList.Count;
            }
            else
            {
                isDeviceAssemblyCorrect = false;
            }
        }

        // The key is normally already present from StartAssembly; if it is missing it is added,
        // and the assignment below then sets the same value.
        if (!assemblyScore.ContainsKey(deviceAssemblyIndex))
        {
            assemblyScore.Add(deviceAssemblyIndex, score);
        }
        assemblyScore[deviceAssemblyIndex] = score;
        // The counter advances even for an out-of-order part, so after a mistake later parts are
        // compared against shifted positions, though the cleared flag already keeps their scores
        // at 0.
        currentDeviceAssemblyIndex += 1;
    }

    /// <summary>
    /// Linear search returning the index of the first entry with this name, or -1 when none
    /// matches.
    /// </summary>
    private int GetDeviceAssemblyIndex(string deviceName)
    {
        for (int i = 0; i < deviceEntityNameList.Count; i++)
        {
            if (deviceEntityNameList[i].deviceEntityName == deviceName)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first entry with this name, or null when none matches.
    /// </summary>
    private PracticeModeDeviceAssemblySceneComponent.DeviceAssemblyEntity GetDeviceAssemblyEntity(string deviceName)
    {
        foreach (var deviceAssemblyEntity in deviceEntityNameList)
        {
            if (deviceAssemblyEntity.deviceEntityName == deviceName)
            {
                return deviceAssemblyEntity;
            }
        }
        return null;
    }

    [AddListenerEvent]
    private Dictionary<int, float> GetAssemblyScore()
    {
        // Returns the field itself rather than a copy, so a later StartAssembly clears the table a
        // caller is holding.
        return assemblyScore;
    }

    public override void EndComponent()
    {
    }
}
