using System.Collections.Generic;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using VallezaFramework;

/// <summary>
/// 设备名称选择界面：one item per part name. Choosing an item hands its name to the structural
/// cognition; choosing the marked item again hands "" and clears the mark.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceNameSelect : BaseWindow
{
    public List<string> deviceNameList = new List<string>();
    private readonly Dictionary<string, Interactable> _items = new Dictionary<string, Interactable>();
    private readonly Dictionary<string, GameObject> _itemSelects = new Dictionary<string, GameObject>();
    private string _selectDeviceName = "";

    protected override void InitView()
    {
        foreach (var deviceName in deviceNameList)
        {
            Interactable item = null;
            GameObject itemSelect = null;
            BindUi(ref item, deviceName);
            BindUi(ref itemSelect, deviceName + "Select");
            _items.Add(deviceName, item);
            _itemSelects.Add(deviceName, itemSelect);
        }
    }

    protected override void InitListener()
    {
        foreach (var item in _items)
        {
            string deviceName = item.Key;
            item.Value.OnClick.AddListener(() => OnItemClick(deviceName));
        }
    }

    private void OnItemClick(string deviceName)
    {
        if (deviceName == _selectDeviceName)
        {
            CancelAllSelect();
            ListenerFrameComponent.Instance.structuralCognitionSceneComponent.SetSelectDeviceName("");
            return;
        }
        OnSelect(deviceName);
        ListenerFrameComponent.Instance.structuralCognitionSceneComponent.SetSelectDeviceName(deviceName);
    }

    [AddListenerEvent]
    public void CancelAllSelect()
    {
        _selectDeviceName = "";
        foreach (var itemSelect in _itemSelects.Values)
        {
            DisPlayObj(false, itemSelect);
        }
    }

    // Marks the item of that name; a name with no item, such as the placeholder text, marks none.
    [AddListenerEvent]
    public void OnSelect(string deviceName)
    {
        CancelAllSelect();
        if (_itemSelects.TryGetValue(deviceName, out var itemSelect))
        {
            _selectDeviceName = deviceName;
            DisPlayObj(true, itemSelect);
        }
    }
}
