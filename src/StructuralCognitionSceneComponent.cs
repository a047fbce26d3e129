/*
 * Runs a part-naming round on a split device model. StartStructuralCognition draws RandomCount
 * distinct codes and gives each one a display name and a zero score. It also outlines each part,
 * hides its label, binds its click, touch and DeviceSelect handlers and enables its collider.
 * Clicking a part reveals its tooltip and canvas and detaches its click input. Its DeviceSelect
 * button opens the shared DeviceNameSelect view through ShowDeviceNameSelectView, which records
 * selectDeviceName for SetSelectDeviceName to score, so those two must run in that order. When
 * every part is named correctly, StopStructuralCognition resets labels and handlers and the end
 * view opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.UI.BoundsControl;
using Microsoft.MixedReality.Toolkit.Utilities;
using TMPro;
using Cysharp.Threading.Tasks;
using VallezaFramework;
/// <summary>
/// Scene component whose round is started and stopped through the [AddListenerEvent] methods;
/// StartComponent and EndComponent do nothing.
/// </summary>
public class StructuralCognitionSceneComponent : SceneComponent
{
    /// <summary>
    /// Left empty, so no setup happens when the component starts; StartStructuralCognition must be
    /// called to begin a round.
    /// </summary>
    public override void StartComponent()
    {

    }

    /// <summary>
    /// Also empty, so ending the component does not stop a running round; StopStructuralCognition
    /// does that.
    /// </summary>
    public override void EndComponent()
    {

    }

    //当前设备评分
    public Dictionary<string, float> currentScore = new Dictionary<string, float>();
    //当前设备名称
    public Dictionary<string, string> DeviceNameDic = new Dictionary<string, string>();
    /// <summary>
    /// Pool of part codes to draw from, and each code is also the name of the part's scene entity.
    /// Codes outside the fifteen handled by the switches can still be drawn, but they get no
    /// display name, no score and no click handlers.
    /// </summary>
    public List<string> StructuralCognitionDeviceList;
    //随机数量
    [Range(1, 15)]
    public int RandomCount;
    //满分
    public float FullScore;
    //随机到的设备
    public List<string> RandomDeviceList;
    //拆解状态场景部件
    private List<DeviceSplitEntity> deviceSplitEntities;

    #region 游戏内系统功能

    //设备结构认知设备名称选择界面 选择设备后名称
    public string selectDeviceName;
    //名称显示
    public string selectDeviceEntityName;

    //开始结构认知
    [AddListenerEvent]
    public void StartStructuralCognition()
    {
        //随机结构设备
        RandomDeviceList.Clear();
        // DeviceNameDic maps each drawn code to the display name the player must pick;
        // SetSelectDeviceName indexes it with selectDeviceName.
        DeviceNameDic.Clear();
        // currentScore is keyed by display name, not by code, and holds one entry per drawn part;
        // zero means the part is not yet named correctly.
        currentScore.Clear();
        //随机列表
        for (int i = 0; i < RandomCount; i++)
        {
            // Codes come out unique because GetRandomDevice rejects any code already in
            // RandomDeviceList, which is why each pick is added to the list before the next draw.
            // Example: with RandomCount 3 the loop yields three distinct codes such as BG, YL and
            // DJ.
            string r = GetRandomDevice();
            RandomDeviceList.Add(r);
            // The display names in these cases are all distinct, so after the Clear calls above,
            // Add on either dictionary never meets a duplicate key within one round.
            switch (r)
            {
                case "DZ":
                    DeviceNameDic.Add(r, "底座");
                    currentScore.Add("底座", 0);
                    break;
                case "BG":
                    DeviceNameDic.Add(r, "泵盖");
                    currentScore.Add("泵盖", 0);
                    break;
                case "ZC1":
                    DeviceNameDic.Add(r, "轴承及平键");
                    currentScore.Add("轴承及平键", 0);
                    break;
                case "ZC2":
                    DeviceNameDic.Add(r, "轴承");
                    currentScore.Add("轴承", 0);
                    break;
                case "FCH":
                    DeviceNameDic.Add(r, "防尘罩");
                    currentScore.Add("防尘罩", 0);
                    break;
                case "FZ":
                    DeviceNameDic.Add(r, "轴封及平键");
                    currentScore.Add("轴封及平键", 0);
                    break;
                case "ZCXZJ":
                    DeviceNameDic.Add(r, "轴承箱支架");
                    currentScore.Add("轴承箱支架", 0);
                    break;
                case "FZYG":
                    DeviceNameDic.Add(r, "轴封压盖");
                    currentScore.Add("轴封压盖", 0);
                    break;
                case "YL":
                    DeviceNameDic.Add(r, "叶轮");
                    currentScore.Add("叶轮", 0);
                    break;
                case "DJ":
                    DeviceNameDic.Add(r, "电机");
                    currentScore.Add("电机", 0);
                    break;
                case "BT":
                    DeviceNameDic.Add(r, "泵体");
                    currentScore.Add("泵体", 0);
                    break;
                case "ZFX":
                    DeviceNameDic.Add(r, "轴封箱");
                    currentScore.Add("轴封箱", 0);
                    break;
                case "ZCYG":
                    DeviceNameDic.Add(r, "轴承压盖");
                    currentScore.Add("轴承压盖", 0);
                    break;
                case "LZQ":
                    DeviceNameDic.Add(r, "联轴器");
                    currentScore.Add("联轴器", 0);
                    break;
                case "BZ":
                    DeviceNameDic.Add(r, "泵轴");
                    currentScore.Add("泵轴", 0);
                    break;

            }
        }

        /*打开部件拆解作用*/
        deviceSplitEntities = ListenerFrameComponent.Instance.deviceSplitSceneComponent.GetDeviceSplitEntityList();
        // deviceSplitEntities was just fetched from the split scene component. Every drawn code
        // needs a matching DeviceSplitEntity here, because GetDeviceSplitEntity returns null on a
        // miss and reading highEntityNameList from null throws.
        foreach (var r in RandomDeviceList)
        {
            foreach (var id in GetDeviceSplitEntity(r).highEntityNameList)
            {
                // The outlines mark the parts still to be clicked; HideDeviceHigh turns these same
                // entities off when the part is clicked or the round stops.
                GetEntity<MeshOutline>(id).enabled = true;
            }
        }
        /*关闭显示文字*/
        foreach (var r in RandomDeviceList)
        {
            // The part's fixed name label is hidden so the player has to identify the part;
            // StopStructuralCognition re-enables it.
            GetEntity<MeshRenderer>(r + "ToolTipLabel").enabled = false;
        }

        //为每个设备绑定功能
        foreach (var r in RandomDeviceList)
        {
            // Each case binds three handlers. The part's OnClick and the touch-start event of its
            // third InteractableEvents entry both go to the part's click handler, and the separate
            // DeviceSelect button goes to its canvas handler. The cast requires that entry's
            // receiver to be an InteractableOnTouchReceiver.
            switch (r)
            {
                case "DZ":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnDZClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnDZClick);
                    // The DeviceSelect listener is not removed when the part is clicked, only in
                    // StopStructuralCognition, so the player can reopen the name list and change
                    // the answer any number of times.
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnDZCanvasClick);
                    break;
                case "BG":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnBGClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnBGClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnBGCanvasClick);
                    break;
                case "ZC1":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnZC1Click);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnZC1Click);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnZC1CanvasClick);
                    break;
                case "ZC2":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnZC2Click);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnZC2Click);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnZC2CanvasClick);
                    break;
                case "FCH":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnFCHClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnFCHClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnFCHCanvasClick);
                    break;
                case "FZ":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnFZClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnFZClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnFZCanvasClick);
                    break;
                case "ZCXZJ":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnZCXZJClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnZCXZJClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnZCXZJCanvasClick);
                    break;
                case "FZYG":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnFZYGClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnFZYGClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnFZYGCanvasClick);
                    break;
                case "YL":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnYLClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnYLClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnYLCanvasClick);
                    break;
                case "DJ":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnDJClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnDJClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnDJCanvasClick);
                    break;
                case "BT":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnBTClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnBTClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnBTCanvasClick);
                    break;
                case "ZFX":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnZFXClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnZFXClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnZFXCanvasClick);
                    break;
                case "ZCYG":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnZCYGClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnZCYGClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnZCYGCanvasClick);
                    break;
                case "LZQ":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnLZQClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnLZQClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnLZQCanvasClick);
                    break;

                case "BZ":
                    GetEntity<Interactable>(r).OnClick.AddListener(OnBZClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.AddListener(OnBZClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.AddListener(OnBZCanvasClick);

                    break;
            }
        }
        //打开设备包裹盒子
        foreach (var r in RandomDeviceList)
        {
            // Collider and bounds control are enabled last; RemoveClickListener disables both
            // again after the part's first click.
            OpenTriggerArea(r);
        }
    }


    /// <summary>
    /// Linear search of deviceSplitEntities by deviceEntityName that returns the first match or
    /// null. It relies on StartStructuralCognition having filled deviceSplitEntities; before that
    /// the field is null and reading Count throws.
    /// </summary>
    private DeviceSplitEntity GetDeviceSplitEntity(string deviceName)
    {
        for (int i = 0; i < deviceSplitEntities.Count; i++)
        {
            if (deviceSplitEntities[i].deviceEntityName == deviceName)
            {
                return deviceSplitEntities[i];
            }
        }
        return null;
    }

    //开启触发包裹盒子
    private void OpenTriggerArea(string deviceName)
    {
        // Turns on the part's BoxCollider and BoundsControl; RemoveClickListener turns both off in
        // the reverse direction.
        GetEntity<BoxCollider>(deviceName).enabled = true;
        GetEntity<BoundsControl>(deviceName).enabled = true;
    }

    //隐藏设备高亮显示
    private void HideDeviceHigh(string deviceName)
    {
        // Turns off every outline that StartStructuralCognition turned on for this part; throws if
        // the part has no DeviceSplitEntity.
        foreach (var id in GetDeviceSplitEntity(deviceName).highEntityNameList)
        {
            GetEntity<MeshOutline>(id).enabled = false;
        }
    }

    #region 游戏系统功能
    //获取获取的评分
    [AddListenerEvent]
    private Dictionary<string, float> GetCurrentScore()
    {
        // Returns the field's own dictionary, not a copy, so a caller sees scores as they change,
        // and any edit the caller makes changes this component's scores.
        return currentScore;
    }

    //获取课件比分
    [AddListenerEvent]
    public float GetFullScore()
    {
        // SetSelectDeviceName splits FullScore evenly across the drawn parts, so this value is the
        // total for a fully correct round.
        return FullScore;
    }
    #endregion


    //取消每个设备的监听
    private void RemoveClickListener(string deviceName)
    {
        // Disabling the collider and bounds control and dropping the click and touch listeners
        // means later clicks or touches on the part no longer reach OnDeviceClick. The
        // DeviceSelect listener is left in place.
        GetEntity<BoundsControl>(deviceName).enabled = false;
        GetEntity<BoxCollider>(deviceName).enabled = false;
        // A code outside these cases only has its collider and bounds control turned off.
        switch (deviceName)
        {
            case "DZ":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnDZClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnDZClick);
                break;
            case "BG":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnBGClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnBGClick);
                break;
            case "ZC1":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnZC1Click);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZC1Click);
                break;
            case "ZC2":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnZC2Click);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZC2Click);
                break;
            case "FCH":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnFCHClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnFCHClick);
                break;
            case "FZ":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnFZClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnFZClick);
                break;
            case "ZCXZJ":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnZCXZJClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZCXZJClick);
                break;
            case "FZYG":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnFZYGClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnFZYGClick);
                break;
            case "YL":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnYLClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnYLClick);
                break;
            case "DJ":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnDJClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnDJClick);
                break;
            case "BT":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnBTClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnBTClick);
                break;
            case "ZFX":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnZFXClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZFXClick);
                break;
            case "ZCYG":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnZCYGClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZCYGClick);
                break;
            case "LZQ":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnLZQClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnLZQClick);
                break;

            case "BZ":
                GetEntity<Interactable>(deviceName).OnClick.RemoveListener(OnBZClick);
                ((InteractableOnTouchReceiver)GetEntity<Interactable>(deviceName).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnBZClick);
                break;
        }
    }
    //显示tip标签
    private void ShowToolTipCanvas(string deviceName)
    {
        // Entity names are the part code plus a suffix; for example YL gives YLToolTip and
        // YLCanvas.
        DisplayEntity(true, deviceName + "ToolTip");
        DisplayEntity(true, deviceName + "Canvas");
    }


    /// <summary>
    /// Opens the single DeviceNameSelect view beside the chosen part and records which part is
    /// being named.
    /// </summary>
    private void ShowDeviceNameSelectView(string deviceName)
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
        // selectDeviceName and selectDeviceEntityName are shared with SetSelectDeviceName, which
        // reads both when a name is picked, so this assignment must come before any pick.
        selectDeviceName = deviceName;
        selectDeviceEntityName = deviceName + "DeviceLabel";
        // One view instance is reused for every part. It is reparented under the part's
        // DeviceNameSelectParent entity, and its local position and rotation are zeroed so it sits
        // exactly at that anchor.
        Transform viewTransform = ViewFrameComponent.Instance.GetView(typeof(DeviceNameSelect)).transform;
        viewTransform.SetParent(GetEntity<EntityItem>(deviceName + "DeviceNameSelectParent").transform);
        viewTransform.localPosition = Vector3.zero;
        viewTransform.localEulerAngles = Vector3.zero;
        //打开选择设备界面
        ShowView(typeof(DeviceNameSelect));
        // CancelAllSelect runs before OnSelect, so the label's current text is applied to a
        // cleared selection rather than added to the previous part's choice.
        ListenerFrameComponent.Instance.deviceNameSelect.CancelAllSelect();
        ListenerFrameComponent.Instance.deviceNameSelect.OnSelect(GetEntity<TextMeshPro>(selectDeviceEntityName).text);
    }

    //设置选中设备名称
    [AddListenerEvent]
    private async void SetSelectDeviceName(string deviceName)
    {

        // An empty name restores the same placeholder text that StopStructuralCognition writes. It
        // still scores below as a wrong answer, since no display name is empty.
        if (deviceName == "")
        {
            GetEntity<TextMeshPro>(selectDeviceEntityName).text = "点击选择设备名称";
        }
        else
        {
            GetEntity<TextMeshPro>(selectDeviceEntityName).text = deviceName;
        }

        // Compares the picked name with the display name of the part recorded by
        // ShowDeviceNameSelectView; a selectDeviceName that is not a key of DeviceNameDic makes
        // the indexer throw.
        if (DeviceNameDic[selectDeviceName] == deviceName)
        {
            // Each correct part is worth an equal share: FullScore 100 with RandomCount 5 gives
            // 20. A later wrong pick for the same part sets it back to 0, so each entry tracks
            // that part's latest answer.
            currentScore[DeviceNameDic[selectDeviceName]] = FullScore / RandomCount;

        }
        else
        {
            currentScore[DeviceNameDic[selectDeviceName]] = 0;
        }
        // Recounted from scratch on every pick instead of kept as a running total, so corrections
        // in either direction are reflected at once.
        int correctCount = 0;
        //计算正确个数
        foreach (var s in currentScore)
        {
            // Only a value above zero counts as correct, so a FullScore of 0 means correctCount never
            // reaches RandomCount and the round never ends.
            if (s.Value > 0) correctCount++;
        }
        //当全部正确后
        if (correctCount == RandomCount)
        {
            // Waits half a second before tearing the round down. The method is async void, so the
            // caller resumes at this await, and an exception thrown after it cannot be caught by
            // the caller.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5));
            // Stop runs first, so labels, handlers and the name view are reset before the split
            // scene is reinitialised and the end view opens.
            StopStructuralCognition();
            ListenerFrameComponent.Instance.deviceSplitSceneComponent.DeviceSplitInit();
            ShowView(typeof(EndStructuralCognition));
        }

    }

    //结构认知设备 每种设备的点击功能
    private void OnDeviceClick(string deviceName)
    {
        // Shared by all fifteen per-part click wrappers. It plays the press sound, removes the
        // part's outline, reveals its tooltip and canvas, and then detaches the part's click and
        // touch input.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
        HideDeviceHigh(deviceName);
        ShowToolTipCanvas(deviceName);
        // RemoveClickListener comes last and also turns off the collider and bounds control, so
        // the part takes no further click input this round.
        RemoveClickListener(deviceName);
    }

    /// <summary>
    /// Each wrapper binds one code to OnDeviceClick. A named method gives an equal delegate every
    /// time it is passed, which RemoveListener needs in order to find the listener added in
    /// StartStructuralCognition.
    /// </summary>
    private void OnDZClick()
    {
        OnDeviceClick("DZ");
    }
    private void OnBGClick()
    {
        OnDeviceClick("BG");
    }

    private void OnZC1Click()
    {
        OnDeviceClick("ZC1");
    }
    private void OnZC2Click()
    {
        OnDeviceClick("ZC2");
    }
    private void OnFCHClick()
    {
        OnDeviceClick("FCH");
    }
    private void OnFZClick()
    {
        OnDeviceClick("FZ");
    }
    private void OnZCXZJClick()
    {
        OnDeviceClick("ZCXZJ");
    }
    private void OnFZYGClick()
    {
        OnDeviceClick("FZYG");
    }
    private void OnYLClick()
    {
        OnDeviceClick("YL");
    }
    private void OnDJClick()
    {
        OnDeviceClick("DJ");
    }
    private void OnBTClick()
    {
        OnDeviceClick("BT");
    }
    private void OnZFXClick()
    {
        OnDeviceClick("ZFX");
    }
    private void OnZCYGClick()
    {
        OnDeviceClick("ZCYG");
    }
    private void OnLZQClick()
    {
        OnDeviceClick("LZQ");
    }
    private void OnBZClick()
    {
        OnDeviceClick("BZ");
    }
    //选择每种设备名称的操作
    private void OnDZCanvasClick()
    {
        // The canvas wrappers route a part's DeviceSelect button to ShowDeviceNameSelectView with
        // that part's code.
        ShowDeviceNameSelectView("DZ");
    }
    private void OnBGCanvasClick()
    {
        ShowDeviceNameSelectView("BG");
    }
    private void OnZC1CanvasClick()
    {
        ShowDeviceNameSelectView("ZC1");
    }
    private void OnZC2CanvasClick()
    {
        ShowDeviceNameSelectView("ZC2");
    }
    private void OnFCHCanvasClick()
    {
        ShowDeviceNameSelectView("FCH");
    }
    private void OnFZCanvasClick()
    {
        ShowDeviceNameSelectView("FZ");
    }
    private void OnZCXZJCanvasClick()
    {
        ShowDeviceNameSelectView("ZCXZJ");
    }
    private void OnFZYGCanvasClick()
    {
        ShowDeviceNameSelectView("FZYG");
    }
    private void OnYLCanvasClick()
    {
        ShowDeviceNameSelectView("YL");
    }
    private void OnDJCanvasClick()
    {
        ShowDeviceNameSelectView("DJ");
    }
    private void OnBTCanvasClick()
    {
        ShowDeviceNameSelectView("BT");
    }
    private void OnZFXCanvasClick()
    {
        ShowDeviceNameSelectView("ZFX");
    }
    private void OnZCYGCanvasClick()
    {
        ShowDeviceNameSelectView("ZCYG");
    }
    private void OnLZQCanvasClick()
    {
        ShowDeviceNameSelectView("LZQ");
    }
    private void OnBZCanvasClick()
    {
        ShowDeviceNameSelectView("BZ");
    }

    #endregion

    //获取随机设备,生成唯一数组
    private string GetRandomDevice()
    {
        // Random.Range with int arguments excludes the upper bound, so index is always in range;
        // an empty StructuralCognitionDeviceList makes the indexer throw.
        int index = UnityEngine.Random.Range(0, StructuralCognitionDeviceList.Count);
        // Draws with replacement and retries on a repeat, so the uniqueness check against
        // RandomDeviceList only works while StartStructuralCognition is filling that list.
        // Example: with a pool of 15 and RandomCount 15, the last pick keeps retrying until the
        // one remaining code comes up.
        string deviceName = StructuralCognitionDeviceList[index];
        if (RandomDeviceList.Contains(deviceName))
        {
            // Each retry adds a stack frame, and the recursion ends only when an unused code is
            // drawn. A RandomCount larger than the number of distinct codes in the pool therefore
            // never returns.
            return GetRandomDevice();
        }
        else
        {
            return deviceName;
        }
    }
    //停止结构认知
    [AddListenerEvent]
    private void StopStructuralCognition()
    {
        // Resets every drawn part's label to the placeholder that SetSelectDeviceName also uses
        // for an empty pick.
        foreach (var r in RandomDeviceList)
        {
            GetEntity<TextMeshPro>(r + "DeviceLabel").text = "点击选择设备名称";
        }
        //打开显示文字
        foreach (var r in RandomDeviceList)
        {
            // Re-enables the fixed name labels that StartStructuralCognition hid.
            GetEntity<MeshRenderer>(r + "ToolTipLabel").enabled = true;
        }
        /*隐藏tip 和弹出框*/
        foreach (var r in RandomDeviceList)
        {
            // Hides each part's Canvas entity, which ShowToolTipCanvas showed.
            DisplayEntity(false, r + "Canvas");
        }
        //清除每个设备监听
        foreach (var r in RandomDeviceList)
        {
            // A part not clicked yet still glows and takes input until this clears it.
            HideDeviceHigh(r);
            // Turns off the collider and bounds control and drops the click and touch handlers;
            // for parts already clicked, those handlers are already gone.
            RemoveClickListener(r);
            // This switch repeats the click and touch removal. It is the only place where the
            // DeviceSelect listeners added in StartStructuralCognition are removed.
            switch (r)
            {
                case "DZ":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnDZClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnDZClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnDZCanvasClick);
                    break;
                case "BG":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnBGClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnBGClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnBGCanvasClick);
                    break;
                case "ZC1":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnZC1Click);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZC1Click);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnZC1CanvasClick);
                    break;
                case "ZC2":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnZC2Click);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZC2Click);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnZC2CanvasClick);
                    break;
                case "FCH":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnFCHClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnFCHClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnFCHCanvasClick);
                    break;
                case "FZ":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnFZClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnFZClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnFZCanvasClick);
                    break;
                case "ZCXZJ":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnZCXZJClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZCXZJClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnZCXZJCanvasClick);
                    break;
                case "FZYG":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnFZYGClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnFZYGClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnFZYGCanvasClick);
                    break;
                case "YL":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnYLClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnYLClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnYLCanvasClick);
                    break;
                case "DJ":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnDJClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnDJClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnDJCanvasClick);
                    break;
                case "BT":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnBTClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnBTClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnBTCanvasClick);
                    break;
                case "ZFX":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnZFXClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZFXClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnZFXCanvasClick);
                    break;
                case "ZCYG":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnZCYGClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnZCYGClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnZCYGCanvasClick);
                    break;
                case "LZQ":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnLZQClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnLZQClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnLZQCanvasClick);
                    break;

                case "BZ":
                    GetEntity<Interactable>(r).OnClick.RemoveListener(OnBZClick);
                    ((InteractableOnTouchReceiver)GetEntity<Interactable>(r).InteractableEvents[2].Receiver).OnTouchStart.RemoveListener(OnBZClick);
                    GetEntity<Interactable>(r + "DeviceSelect").OnClick.RemoveListener(OnBZCanvasClick);
                    break;
            }
        }
        // Hides the shared name view, which may still be open and parented under one of the parts.
        HideView(typeof(DeviceNameSelect));
    }

}
