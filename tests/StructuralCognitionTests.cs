using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StructuralCognitionTests
{
    // The round draws all four of these parts.
    private static void FourParts()
    {
        var component = Object.FindObjectsOfType<StructuralCognitionSceneComponent>(true)[0];
        component.StructuralCognitionDeviceList = new List<string> { "DZ", "BG", "ZC1", "ZC2" };
    }

    [Fact]
    public void RoundRunsToEndStructuralCognition()
    {
        string output = Session.Run(FourParts,
            "call StructuralCognitionSceneComponent.StartStructuralCognition",
            "state DZ", "state DZToolTipLabel", "call StructuralCognitionSceneComponent.GetCurrentScore",
            "click DZ", "state DZ", "state DZToolTip", "state DZCanvas",
            "click DZDeviceSelect", "state DeviceNameSelect", "click 底座", "state DZDeviceLabel", "state 底座Select",
            "call StructuralCognitionSceneComponent.GetCurrentScore",
            "touch BG", "click BGDeviceSelect", "click 泵盖",
            "click ZC1", "click ZC1DeviceSelect", "click 轴承及平键",
            "click ZC2", "click ZC2DeviceSelect", "click 轴承",
            "wait 0.4", "state EndStructuralCognition", "wait 0.1",
            "state EndStructuralCognition", "state DZDeviceLabel", "state DZToolTipLabel", "state DZCanvas", "state DeviceNameSelect");
        Session.InOrder(output,
            "\nDZ active", "on: Interactable BoundsControl MeshOutline BoxCollider off: ObjectManipulator",
            "\nDZToolTipLabel active", "off: MeshRenderer",
            "=0, ", "=0, ", "=0, ", "=0",
            "\naudio: ButtonPress", "\nDZ active", "off: ObjectManipulator BoundsControl MeshOutline BoxCollider",
            "\nDZToolTip active", "\nDZCanvas active",
            "\naudio: ButtonPress", "\nDeviceNameSelect active", "\nDZDeviceLabel active", "text \"底座\"", "\n底座Select active",
            "底座=25",
            "\nEndStructuralCognition inactive", "\nEndStructuralCognition active",
            "text \"点击选择设备名称\"", "\nDZToolTipLabel active", "on: MeshRenderer", "\nDZCanvas inactive", "\nDeviceNameSelect inactive");
    }
}
