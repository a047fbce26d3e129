/*
 * Runs the window for the assessment-mode assembly step, which offers two buttons that lead to
 * ExitAssessmentMode and SubmitScore. InitView binds the UI fields by object name. Init then gives
 * each button one set of focus, press and release handlers, reached both through its Interactable
 * receivers and its PressableButtonHoloLens2 events, and asks the scene component to start
 * assembly. OnViewHide undoes Init: it resets the scene, ends assembly, shows the buttons again
 * and removes the listeners Init added.
 */
using DG.Tweening;
using System;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class AssessmentModeDeviceAssembly : BaseWindow
{
    private GameObject _return;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;

    private Image _showScoreSelect;
    private Image _showScoreNoSelect;
    private GameObject _showScore;
    private Interactable _showScoreInteractable;
    private PressableButtonHoloLens2 _showScorePressableButtonHoloLens2;

    public override void Init()
    {
        // Receiver slot 0 is cast to a focus receiver and slot 1 to a press receiver, so each
        // button's Interactable event list must keep that order; OnViewHide repeats the same casts
        // to remove these handlers.
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.AddListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.AddListener(OnReturnExit);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.AddListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.AddListener(OnReturnRelease);
        // Hand touch on the HoloLens 2 button feeds the same press and release handlers as the
        // Interactable, so sound and navigation behave alike for both kinds of input.
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);

        _showScoreInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.AddListener(OnShowScoreEnter);
        _showScoreInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.AddListener(OnShowScoreExit);
        _showScoreInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.AddListener(OnShowScorePressed);
        _showScoreInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.AddListener(OnShowScoreRelease);
        _showScorePressableButtonHoloLens2.ButtonPressed.AddListener(OnShowScorePressed);
        _showScorePressableButtonHoloLens2.ButtonReleased.AddListener(OnShowScoreRelease);
        
        ListenerFrameComponent.Instance.assessmentModeDeviceAssemblySceneComponent.StartAssembly();
    }

    protected override void InitView()
    {
        // The object named Return supplies three bindings: its GameObject, its Interactable and
        // its PressableButtonHoloLens2. Init dereferences these fields, so they must be bound
        // before Init runs.
        BindUi(ref _return, "Return");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
        
        BindUi(ref _showScoreSelect, "ShowScoreSelect");
        BindUi(ref _showScoreNoSelect, "ShowScoreNoSelect");
        BindUi(ref _showScore, "ShowScore");
        BindUi(ref _showScoreInteractable, "ShowScore");
        BindUi(ref _showScorePressableButtonHoloLens2, "ShowScore");
    }

    protected override void InitListener()
    {
    }
    
    [AddListenerEvent]
    private void ShowReturnAndSubmitScore()
    {
        // Shows the plain image of each button but not the highlighted one, so a reopened window
        // starts unhighlighted until focus switches the images.
        DisPlayObj(true, _return, _returnInteractable.gameObject, _returnNoSelect.gameObject,_showScoreInteractable.gameObject,_showScoreNoSelect.gameObject);
    }
    
    private void HideReturnAndSubmitScore()
    {
        // Both images of each button are hidden, clearing whichever one focus left on before the
        // next view opens.
        DisPlayObj(false, _return, _returnSelect.gameObject, _returnNoSelect.gameObject, _returnInteractable.gameObject,
            _showScoreNoSelect.gameObject, _showScoreSelect.gameObject, _showScoreInteractable.gameObject);
    }

    private void OnReturnExit()
    {
        DisPlayObj(false, _returnSelect);
        DisPlayObj(true, _returnNoSelect);
    }

    private void OnReturnEnter()
    {
        DisPlayObj(true, _returnSelect);
        DisPlayObj(false, _returnNoSelect);
    }

    private void OnReturnPressed()
    {
        // A press only plays a sound; any navigation waits for the release.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnReturnRelease()
    {
        // The release counts only while gaze focus or finger touch is still on the button; letting
        // go elsewhere does nothing beyond the press sound already played.
        if(!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
            return;
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The 245 ms wait lets the unpress sound play before the buttons hide and
        // ExitAssessmentMode opens; this is an async void handler, so whatever raised the event
        // does not wait for it.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideReturnAndSubmitScore();
        ShowView(typeof(ExitAssessmentMode));
    }
    
    private void OnShowScoreEnter()
    {
        DisPlayObj(true, _showScoreSelect);
        DisPlayObj(false, _showScoreNoSelect);
    }

    private void OnShowScoreExit()
    {
        DisPlayObj(false, _showScoreSelect);
        DisPlayObj(true, _showScoreNoSelect);
    }
    
    private void OnShowScorePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    
    private async void OnShowScoreRelease()
    {
        if(!_showScoreInteractable.HasFocus && !_showScorePressableButtonHoloLens2.IsTouching)
            return;
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideReturnAndSubmitScore();
        ShowView(typeof(SubmitScore));
    }

    public override void OnViewHide()
    {
        base.OnViewHide();
        // Scene reset and EndAssembly run first, then ShowReturnAndSubmitScore puts the buttons
        // back in their plain state for the next time this window opens.
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.DeviceSplitInit();
        ListenerFrameComponent.Instance.assessmentModeDeviceAssemblySceneComponent.EndAssembly();
        ShowReturnAndSubmitScore();
        // Each RemoveListener mirrors an AddListener in Init with the same receiver slot and
        // handler, so the next Init does not stack duplicate handlers.
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.RemoveListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.RemoveListener(OnReturnExit);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.RemoveListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnReturnRelease);
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);

        _showScoreInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOn.RemoveListener(OnShowScoreEnter);
        _showScoreInteractable.InteractableEvents[0].Receiver.As<InteractableOnFocusReceiver>().OnFocusOff.RemoveListener(OnShowScoreExit);
        _showScoreInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnPress.RemoveListener(OnShowScorePressed);
        _showScoreInteractable.InteractableEvents[1].Receiver.As<InteractableOnPressReceiver>().OnRelease.RemoveListener(OnShowScoreRelease);
        _showScorePressableButtonHoloLens2.ButtonPressed.RemoveListener(OnShowScorePressed);
        _showScorePressableButtonHoloLens2.ButtonReleased.RemoveListener(OnShowScoreRelease);
    }
}
