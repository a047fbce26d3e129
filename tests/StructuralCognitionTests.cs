/*
 * Drives the structural cognition round through Session.Run scripts and checks the printed log
 * with Session.InOrder. Each test passes FourParts as setup, so the part list is fixed before any
 * scripted line runs. The expected fragments trace activation states, enabled components, audio,
 * label text and per-part scores.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StructuralCognitionTests
{
    // The round draws all four of these parts.
    private static void FourParts()
    {
        // Passing true includes inactive objects in the search, and the test takes the first
        // component found.
        var component = Object.FindObjectsOfType<StructuralCognitionSceneComponent>(true)[0];
        // Four names give four score entries, so each GetCurrentScore check expects "=0" four
        // times.
        component.StructuralCognitionDeviceList = new List<string> { "DZ", "BG", "ZC1", "ZC2" };
    }

    [Fact]
    public void RoundRunsToEndStructuralCognition()
    {
        // Mixes clicks and a touch on parts, then opens each part's DeviceSelect and picks a name.
        // Between wait 0.4 and wait 0.1, EndStructuralCognition is expected to go from inactive to
        // active.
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
        // One correct pick shows 25 for that part. At the end, labels return to the placeholder
        // text, and the canvas and selector are hidden.
        Session.InOrder(output,
            "\nDZ active", "on: Interactable BoundsControl MeshOutline BoxCollider off: ObjectManipulator",
            "\nDZToolTipLabel active", "off: MeshRenderer",
            "=0, ", "=0, ", "=0, ", "=0",
            "\naudio: ButtonPress", "\nDZ active", "off: ObjectManipulator BoundsControl MeshOutline BoxCollider",
            "\nDZToolTip active", "\nDZCanvas active",
            "\naudio: ButtonPress", "\nDeviceNameSelect active", "under DZDeviceNameSelectParent", "\nDZDeviceLabel active", "text \"底座\"", "\n底座Select active",
            "底座=25",
            "\nEndStructuralCognition inactive", "\nEndStructuralCognition active",
            "text \"点击选择设备名称\"", "\nDZToolTipLabel active", "on: MeshRenderer", "\nDZCanvas inactive", "\nDeviceNameSelect inactive");
    }

    [Fact]
    public void StopEndsTheRoundWithoutEndStructuralCognition()
    {
        // Stops the round partway through, then restarts it to check that earlier picks do not
        // carry over.
        string output = Session.Run(FourParts,
            "call StructuralCognitionSceneComponent.StartStructuralCognition",
            "click DZ", "click DZDeviceSelect", "click 底座", "click BG", "click BGDeviceSelect", "click 电机",
            "call StructuralCognitionSceneComponent.StopStructuralCognition", "wait 1",
            "state DZDeviceLabel", "state DZCanvas", "state BGDeviceLabel", "state BGToolTipLabel", "state DeviceNameSelect", "state EndStructuralCognition",
            "click BGDeviceSelect", "call StructuralCognitionSceneComponent.GetFullScore",
            "call StructuralCognitionSceneComponent.StartStructuralCognition", "call StructuralCognitionSceneComponent.GetCurrentScore",
            "click DZ", "click DZDeviceSelect", "state 底座Select");
        // After the stop, BGDeviceSelect rejects input and the full score prints 100. The restart
        // prints four zero scores, and 底座Select stays inactive.
        Session.InOrder(output,
            "text \"点击选择设备名称\"", "\nDZCanvas inactive", "text \"点击选择设备名称\"", "\nBGToolTipLabel active", "on: MeshRenderer",
            "\nDeviceNameSelect inactive", "\nEndStructuralCognition inactive", "\nBGDeviceSelect takes no input now", "\n100\n",
            "=0, ", "=0, ", "=0, ", "=0", "\n底座Select inactive");
        // The correct 底座 pick made before the stop must never show up as a score.
        Assert.DoesNotContain("=25", output);
    }

    [Fact]
    public void RightWrongAndEmptyChoicesScore()
    {
        // Further clicks and a touch on an already opened part are refused. Picking 泵盖 after 底座
        // replaces the choice, and clicking the selected 底座 again clears it.
        string output = Session.Run(FourParts,
            "call StructuralCognitionSceneComponent.StartStructuralCognition",
            "click DZ", "click DZ", "touch DZ", "click DZDeviceSelect",
            "click 底座", "call StructuralCognitionSceneComponent.GetCurrentScore",
            "click 泵盖", "state 底座Select", "state 泵盖Select", "call StructuralCognitionSceneComponent.GetCurrentScore",
            "click 底座", "click DZDeviceSelect", "state 底座Select", "click 底座",
            "state DZDeviceLabel", "state 底座Select", "call StructuralCognitionSceneComponent.GetCurrentScore");
        // Scores go from 25 after the right pick to 0 after the wrong one, and stay 0 once the
        // choice is cleared.
        Session.InOrder(output,
            "\naudio: ButtonPress\nDZ takes no input now\nDZ takes no input now\naudio: ButtonPress\n",
            "底座=25", "\n底座Select inactive", "\n泵盖Select active", "底座=0",
            "\n底座Select active", "text \"点击选择设备名称\"", "\n底座Select inactive", "底座=0");
    }
}
