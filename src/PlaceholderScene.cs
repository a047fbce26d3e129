/*
 * Builds in code the object tree the scripts look up. It has a "Scene" root holding GameEntry and
 * the scene components, a "Device" subtree with one group of objects per part code, a hidden
 * "NormalRunDevice" subtree, and a separate "UI" root holding the windows. Objects made through
 * Entity carry an EntityItem and are found by name. Those made only through Create are reached by
 * their window's BindUi. Part inputs start off: colliders, manipulators, bounds and outlines are
 * all disabled.
 */
using System.Collections.Generic;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.UI.BoundsControl;
using Microsoft.MixedReality.Toolkit.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VallezaFramework;

/// <summary>
/// Stand-in for the Unity scene and its window prefabs, which are art: blank objects under every
/// name the scripts look up, with the components they read and the inspector values the jobs need.
/// </summary>
public static class PlaceholderScene
{
    // Part codes in assembly order, and their names as the structural cognition scores them.
    public static readonly string[] Parts = { "DZ", "BG", "ZC1", "ZC2", "FCH", "FZ", "ZCXZJ", "FZYG", "YL", "DJ", "BT", "ZFX", "ZCYG", "LZQ", "BZ" };
    /// <summary>
    /// Fifteen entries, as in Parts; DeviceNameSelect gets one item per name.
    /// </summary>
    public static readonly string[] DeviceNames = { "底座", "泵盖", "轴承及平键", "轴承", "防尘罩", "轴封及平键", "轴承箱支架", "轴封压盖", "叶轮", "电机", "泵体", "轴封箱", "轴承压盖", "联轴器", "泵轴" };
    /// <summary>
    /// Each gets an Interactable with a touch receiver, a disabled outline and bounding box, and a
    /// disabled collider.
    /// </summary>
    private static readonly string[] NormalRunParts = { "ba_bshou 2", "ba_bshou", "lixb_shuit", "lixb_shuit2", "fangbz_peij_4", "zhafa_pj_8" };

    public static void Load()
    {
        GameLoop.Reset();
        var root = new GameObject("Scene");
        root.AddComponent<GameEntry>();
        var buttonAudio = root.AddComponent<ButtonAudioSceneComponent>();
        buttonAudio.audioSource = root.AddComponent<AudioSource>();
        buttonAudio.buttonPressClip = new AudioClip { name = "ButtonPress" };
        buttonAudio.buttonUnpressClip = new AudioClip { name = "ButtonUnpress" };
        var deviceSplit = root.AddComponent<DeviceSplitSceneComponent>();
        var assembly = root.AddComponent<AssessmentModeDeviceAssemblySceneComponent>();
        assembly.fullScore = 100;
        var structuralCognition = root.AddComponent<StructuralCognitionSceneComponent>();
        structuralCognition.StructuralCognitionDeviceList = new List<string>(Parts);
        structuralCognition.RandomDeviceList = new List<string>();
        structuralCognition.RandomCount = 4;
        structuralCognition.FullScore = 100;
        root.AddComponent<NormalRunSceneComponent>();

        var device = Entity("Device", root.transform);
        for (int i = 0; i < Parts.Length; i++)
        {
            string code = Parts[i];
            // Part i sits at x = 0.2·i. For i = 3 ("ZC2") the target is at (0.6, 0, 0), the part
            // starts at (0.6, 0, 0.3) and its assembly scatter position is (0.6, 0.3, 0.6).
            var target = new Vector3(0.2f * i, 0, 0);
            var part = Entity(code, device.transform, new Vector3(0.2f * i, 0, 0.3f));
            AddInteractable(part, new InteractableOnPressReceiver(), new InteractableOnFocusReceiver(), new InteractableOnTouchReceiver());
            // With these off and the collider disabled, CommandReader refuses input and moves on a
            // part until some component turns them on.
            Disable(part.AddComponent<ObjectManipulator>(), part.AddComponent<BoundsControl>(), part.AddComponent<MeshOutline>());
            part.AddComponent<BoxCollider>().enabled = false;
            // Names built from the code, such as "DZTarget" and "DZCanvas", must stay unique
            // across the scene, because EntityItem keeps one entry per name and a later duplicate
            // replaces the earlier.
            Entity(code + "Target", device.transform, target).SetActive(false);
            Entity(code + "ToolTip", part.transform).SetActive(false);
            Entity(code + "ToolTipLabel", part.transform).AddComponent<MeshRenderer>();
            var canvas = Entity(code + "Canvas", part.transform);
            // The canvas starts hidden, with its select button, label and name-select parent
            // inside it.
            canvas.SetActive(false);
            AddInteractable(Entity(code + "DeviceSelect", canvas.transform));
            Entity(code + "DeviceLabel", canvas.transform).AddComponent<TextMeshPro>().text = "点击选择设备名称";
            Entity(code + "DeviceNameSelectParent", canvas.transform);

            // The split entity and the assembly step share this one list instance, so in both each
            // part highlights only itself.
            var highEntityNameList = new List<string> { code };
            deviceSplit.deviceSplitEntityList.Add(new DeviceSplitEntity { deviceEntityName = code, highEntityNameList = highEntityNameList });
            assembly.deviceEntityNameList.Add(new PracticeModeDeviceAssemblySceneComponent.DeviceAssemblyEntity
            {
                deviceEntityName = code, targetEntity = code + "Target", highEntityNameList = highEntityNameList,
                scatterPosition = new Vector3(0.2f * i, 0.3f, 0.6f), targetPosition = target, targetRotation = Vector3.zero
            });
        }

        BuildNormalRunDevice(root.transform);
        BuildWindows(new GameObject("UI").transform);
        // Steps only after the whole tree exists, because GameEntry.Start gathers entities,
        // listeners and windows with one scene search each.
        GameLoop.Step(0);
    }

    private static void BuildNormalRunDevice(Transform root)
    {
        var normalRunDevice = Entity("NormalRunDevice", root);
        normalRunDevice.SetActive(false);
        foreach (string clip in new[] { "3", "4" })
        {
            // Each animator holds one clip named "3" or "4", the clip name that
            // AnimatorControllerManager matches when it plays.
            var controller = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = clip } } };
            Entity("Animator" + clip, normalRunDevice.transform).AddComponent<Animator>().runtimeAnimatorController = controller;
        }
        foreach (string part in NormalRunParts)
        {
            var go = Entity(part, normalRunDevice.transform);
            AddInteractable(go, new InteractableOnTouchReceiver());
            Disable(go.AddComponent<MeshOutline>(), go.AddComponent<BoundingBox>());
            go.AddComponent<BoxCollider>().enabled = false;
        }
        // GetTransform also searches inactive EntityItems, so these lookups work under the hidden
        // NormalRunDevice.
        GetTransform("ba_bshou 2").localEulerAngles = new Vector3(90, 0, 0);
        GetTransform("ba_bshou").localEulerAngles = new Vector3(0, 0, 90);
        GetTransform("fangbz_peij_4").localPosition = new Vector3(-0.01500008f, 0.2708199f, 0f);
        GetTransform("lixb_shuit2").gameObject.SetActive(false);
        // Seven children under each of lixb_shuit and lixb_shuit2, numbered 1 to 7, with their
        // outlines off.
        for (int i = 1; i <= 7; i++)
        {
            Disable(Entity("shuit_peij_" + i, GetTransform("lixb_shuit")).AddComponent<MeshOutline>());
            Disable(Entity("shuit_peij2_" + i, GetTransform("lixb_shuit2")).AddComponent<MeshOutline>());
        }
        // These start hidden; the next group starts active.
        foreach (string name in new[] { "tx1", "tx3", "tx5", "tx7", "2-jing", "fangbz_peij_2High" })
            Entity(name, normalRunDevice.transform).SetActive(false);
        foreach (string name in new[] { "1-dong", "yalb_peij_5", "yalb_peij_7", "yalb_peij_9", "guanz_peij_7",
                     "lxb_dj_b", "lxb_dj_yl", "lxb_z_bz_", "lxb_z_yl_a_", "lxb_z_dl", "lxb_z_bl", "NormalRunDevicelxb_z_zc", "NormalRunDevicelxb_z_zc1" })
            Entity(name, normalRunDevice.transform);
    }

    private static void BuildWindows(Transform ui)
    {
        var assembly = Create("AssessmentModeDeviceAssembly", ui);
        assembly.AddComponent<AssessmentModeDeviceAssembly>();
        foreach (string button in new[] { "Return", "ShowScore" })
        {
            var go = Create(button, assembly.transform);
            AddInteractable(go, new InteractableOnFocusReceiver(), new InteractableOnPressReceiver());
            // CommandReader's poke needs this component; each button shows its "NoSelect" image
            // and hides its "Select" image.
            go.AddComponent<PressableButtonHoloLens2>();
            Create(button + "Select", go.transform).AddComponent<Image>().gameObject.SetActive(false);
            Create(button + "NoSelect", go.transform).AddComponent<Image>();
        }
        Create("ExitAssessmentMode", ui).AddComponent<ExitAssessmentMode>();
        Create("SubmitScore", ui).AddComponent<SubmitScore>();
        Create("EndStructuralCognition", ui).AddComponent<EndStructuralCognition>();
        var deviceNameSelect = Create("DeviceNameSelect", ui);
        // Set before GameEntry starts, because InitView binds one item, and that item's "Select"
        // child, per entry in this list.
        deviceNameSelect.AddComponent<DeviceNameSelect>().deviceNameList = new List<string>(DeviceNames);
        foreach (string deviceName in DeviceNames)
        {
            var item = Create(deviceName, deviceNameSelect.transform);
            AddInteractable(item);
            Create(deviceName + "Select", item.transform).AddComponent<Image>().gameObject.SetActive(false);
        }
    }

    private static GameObject Create(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    private static GameObject Entity(string name, Transform parent, Vector3 localPosition = default)
    {
        var go = Create(name, parent);
        go.AddComponent<EntityItem>();
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// Returns the first EntityItem with that name, inactive ones included, or null; it is used
    /// while building, before GatherEntities runs.
    /// </summary>
    private static Transform GetTransform(string name)
    {
        foreach (var entityItem in Object.FindObjectsOfType<EntityItem>(true))
        {
            if (entityItem.name == name) return entityItem.transform;
        }
        return null;
    }

    private static void AddInteractable(GameObject go, params ReceiverBase[] receivers)
    {
        var interactable = go.AddComponent<Interactable>();
        foreach (var receiver in receivers)
        {
            // Each receiver gets its own InteractableEvent; called with no receivers, this leaves
            // an Interactable with no events.
            interactable.InteractableEvents.Add(new InteractableEvent { Receiver = receiver });
        }
    }

    private static void Disable(params Behaviour[] behaviours)
    {
        foreach (var behaviour in behaviours)
        {
            behaviour.enabled = false;
        }
    }
}
