/*
 * Checks that constructing a CommandReader sets up ListenerFrameComponent.Instance, so a listener
 * is reached through its "Component.Method" key, and that commands naming parts out of scene,
 * unknown verbs or unknown objects each get a message and no sound.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VallezaFramework;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void PrivateListenerIsReachedAfterTheEntryStarts()
    {
        var output = new StringWriter();
        new CommandReader(new StringReader(""), output);
        ListenerFrameComponent.Instance.assessmentModeDeviceAssemblySceneComponent.StartAssembly();
        GameLoop.Step(2);
        var scores = (Dictionary<int, float>)ListenerFrameComponent.Instance.Call("AssessmentModeDeviceAssemblySceneComponent.GetAssemblyScore");
        Assert.Equal(15, scores.Count);
        // A key with no listener gives null and an error line naming that key.
        Assert.Null(ListenerFrameComponent.Instance.Call("NoSuchComponent.NoSuchMethod"));
        Assert.Contains("error: 未注册的事件：NoSuchComponent.NoSuchMethod", output.ToString());
    }

    [Fact]
    public void StartShowsNormalRunAndIgnoresInputOnInactiveParts()
    {
        // With NormalRunDevice shown, DZ is expected to refuse the click, and NormalRunDevice
        // stays active after the bad commands.
        string output = Session.Run("call NormalRunSceneComponent.OnInit", "state Device", "state NormalRunDevice",
            "click DZ", "jump DZ", "state nothing", "state NormalRunDevice");
        Session.InOrder(output, "\nDevice inactive", "\nNormalRunDevice active", "\nDZ takes no input now",
            "\nunknown command: jump DZ", "\nerror: no object nothing", "\nNormalRunDevice active");
        Assert.DoesNotContain("audio", output);
    }
}
