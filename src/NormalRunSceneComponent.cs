/*
 * Drives a step-by-step interactive run of a device model: OnInit swaps the Device model for
 * NormalRunDevice and arms the first part, and each handler disarms its own part, plays a tween,
 * animation or visibility change, and then arms the next part, either directly or through a named
 * timed task. The chain goes ba_bshou 2, ba_bshou, lixb_shuit, a timed pour step, ba_bshou 2 and
 * ba_bshou again, fangbz_peij_4 and finally zhafa_pj_8, whose arming also starts a repeating task
 * that spins the transforms cached in StartComponent. Arming a part means enabling its
 * BoxCollider, MeshOutline and BoundingBox and adding one handler to both the Interactable's
 * OnClick and its touch receiver's OnTouchStart. OnEnd removes listeners, deletes the named tasks,
 * kills tweens and writes back the poses the clicks changed, using the position StartComponent
 * saved, so StartComponent has to run before OnEnd.
 */
using Cysharp.Threading.Tasks;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using VallezaFramework;

/// <summary>
/// Shared state is only the cached transforms and one saved position; every step fetches its
/// components again by entity name through GetEntity.
/// </summary>
public class NormalRunSceneComponent : SceneComponent
{
	/// <summary>
	/// Eight transforms turned together by MotorRotation, looked up once here so the repeating
	/// motor task does not fetch them on each run.
	/// </summary>
	private Transform lxb_dj_b;       
	private Transform lxb_dj_yl;         
	private Transform lxb_z_bz_;
	private Transform lxb_z_yl_a_;
	private Transform lxb_z_dl;
	private Transform lxb_z_bl;
	private Transform lxb_z_zc;
	private Transform lxb_z_zc1;
	/// <summary>
	/// Local position of fangbz_peij_4 as read in StartComponent, before any click slides it; OnEnd
	/// writes it back after killing its tween.
	/// </summary>
	private Vector3 fangbz_peij_4Position;
	public override void StartComponent()
	{
		lxb_dj_b = GetEntity<Transform>("lxb_dj_b");
		lxb_dj_yl = GetEntity<Transform>("lxb_dj_yl");
		lxb_z_bz_ = GetEntity<Transform>("lxb_z_bz_");
		lxb_z_yl_a_ = GetEntity<Transform>("lxb_z_yl_a_");
		lxb_z_dl = GetEntity<Transform>("lxb_z_dl");
		lxb_z_bl = GetEntity<Transform>("lxb_z_bl");
		// These two are looked up under NormalRunDevice-prefixed names, unlike the six above.
		lxb_z_zc = GetEntity<Transform>("NormalRunDevicelxb_z_zc");
		lxb_z_zc1 = GetEntity<Transform>("NormalRunDevicelxb_z_zc1");
		// Vector3 is a struct, so this keeps a copy that later moves of the part do not change.
		fangbz_peij_4Position = GetEntity<EntityItem>("fangbz_peij_4").transform.localPosition;
	}

	/// <summary>
	/// Starts animations 3 and 4 with AnimSpeedProgress.Start; later steps play 3 plain and then
	/// with End, and play 4 plain after the valve click.
	/// </summary>
	[AddListenerEvent]
	public async void OnInit()
	{
		DisplayEntity(false, "Device");
		DisplayEntity(true, "NormalRunDevice");
		AnimatorControllerManager.Instance.PlayAnim("3", AnimSpeedProgress.Start);
		AnimatorControllerManager.Instance.PlayAnim("4", AnimSpeedProgress.Start);
		// Only ba_bshou 2 is armed here; each later part is armed by the handler or task of the
		// step before it.
		Enableba_bshou2();
	}

	/// <summary>
	/// First-round arming of ba_bshou 2. InteractableEvents[0] must hold an
	/// InteractableOnTouchReceiver: for any other receiver type the as cast yields null and the
	/// AddListener call throws a NullReferenceException.
	/// </summary>
	private void Enableba_bshou2()
	{
		GetEntity<BoxCollider>("ba_bshou 2").enabled = true;
		GetEntity<MeshOutline>("ba_bshou 2").enabled = true;
		GetEntity<BoundingBox>("ba_bshou 2").enabled = true;
		GetEntity<Interactable>("ba_bshou 2").OnClick.AddListener(Onba_bshou2Click);
		(GetEntity<Interactable>("ba_bshou 2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(Onba_bshou2Click);
	}
	private async void Onba_bshou2Click()
	{
		// Both listeners come off first, so the step runs once even if a click and a touch both
		// arrive, and the part stays inert until a later step arms it with another handler.
		GetEntity<Interactable>("ba_bshou 2").OnClick.RemoveListener(Onba_bshou2Click);
		(GetEntity<Interactable>("ba_bshou 2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(Onba_bshou2Click);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		// Turns the handle to zero local rotation over 1 s; the second round turns it back to (90,
		// 0, 0), which is also the angle OnEnd writes.
		GetEntity<EntityItem>("ba_bshou 2").transform.DOLocalRotate(Vector3.zero, 1f);

		GetEntity<BoxCollider>("ba_bshou 2").enabled = false;
		GetEntity<MeshOutline>("ba_bshou 2").enabled = false;
		GetEntity<BoundingBox>("ba_bshou 2").enabled = false;
		// Arms ba_bshou through a task given 1f and a count of 1 rather than at once; OnEnd
		// deletes a task by this same name.
		AddTask("Enableba_bshou", 1f, 1, null, null, Enableba_bshou);
	}

	/// <summary>
	/// First-round arming of ba_bshou with Onba_bshouClick; the second round arms the same part
	/// with OnAgainba_bshouClick instead.
	/// </summary>
	private void Enableba_bshou()
	{
		GetEntity<BoxCollider>("ba_bshou").enabled = true;
		GetEntity<MeshOutline>("ba_bshou").enabled = true;
		GetEntity<BoundingBox>("ba_bshou").enabled = true;
		GetEntity<Interactable>("ba_bshou").OnClick.AddListener(Onba_bshouClick);
		(GetEntity<Interactable>("ba_bshou").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(Onba_bshouClick);
	}

	private async void Onba_bshouClick()
	{
		GetEntity<Interactable>("ba_bshou").OnClick.RemoveListener(Onba_bshouClick);
		(GetEntity<Interactable>("ba_bshou").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(Onba_bshouClick);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		// Same zero-rotation turn as ba_bshou 2; the second round turns this part to (0, 0, 90).
		GetEntity<EntityItem>("ba_bshou").transform.DOLocalRotate(Vector3.zero, 1f);
		GetEntity<BoxCollider>("ba_bshou").enabled = false;
		GetEntity<MeshOutline>("ba_bshou").enabled = false;
		GetEntity<BoundingBox>("ba_bshou").enabled = false;
		AddTask("Enablelixb_shuit", 1f, 1, null, null, Enablelixb_shuit);
	}

	/// <summary>
	/// lixb_shuit takes hits through one collider and bounding box on itself, while its outline is
	/// lit on seven separate shuit_peij parts.
	/// </summary>
	private async void Enablelixb_shuit()
	{
		GetEntity<BoxCollider>("lixb_shuit").enabled = true;
		GetEntity<MeshOutline>("shuit_peij_1").enabled = true;
		GetEntity<MeshOutline>("shuit_peij_2").enabled = true;
		GetEntity<MeshOutline>("shuit_peij_3").enabled = true;
		GetEntity<MeshOutline>("shuit_peij_4").enabled = true;
		GetEntity<MeshOutline>("shuit_peij_5").enabled = true;
		GetEntity<MeshOutline>("shuit_peij_6").enabled = true;
		GetEntity<MeshOutline>("shuit_peij_7").enabled = true;
		GetEntity<BoundingBox>("lixb_shuit").enabled = true;
		GetEntity<Interactable>("lixb_shuit").OnClick.AddListener(Onlixb_shuitClick);
		(GetEntity<Interactable>("lixb_shuit").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(Onlixb_shuitClick);
	}

	private async void Onlixb_shuitClick()
	{
		GetEntity<Interactable>("lixb_shuit").OnClick.RemoveListener(Onlixb_shuitClick);
		(GetEntity<Interactable>("lixb_shuit").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(Onlixb_shuitClick);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		GetEntity<BoxCollider>("lixb_shuit").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_1").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_2").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_3").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_4").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_5").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_6").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_7").enabled = false;
		GetEntity<BoundingBox>("lixb_shuit").enabled = false;

		// Swaps lixb_shuit for lixb_shuit2 and shows tx1; Onlixb_shuit2Click reverses the swap and
		// hides tx1.
		DisplayEntity(false, "lixb_shuit");
		DisplayEntity(true, "lixb_shuit2", "tx1");

		// Plays animation 3 with no progress argument, after OnInit started it with
		// AnimSpeedProgress.Start.
		AnimatorControllerManager.Instance.PlayAnim("3");
		// The 倒水 task is given 30 and a count of 1, with a lambda that shows tx3 and
		// Onlixb_shuit2Click as its action, so the next step comes from this task rather than from
		// a click; OnEnd deletes it by name and hides tx3.
		AddTask("倒水", 30, 1, null, () => { DisplayEntity(true, "tx3"); }, Onlixb_shuit2Click);
	}

	/// <summary>
	/// Arms lixb_shuit2 like the other parts, with its outline spread over seven shuit_peij2 parts.
	/// </summary>
	private void Enablelixb_shuit2()
	{
		GetEntity<BoxCollider>("lixb_shuit2").enabled = true; 
		GetEntity<MeshOutline>("shuit_peij2_1").enabled = true;
		GetEntity<MeshOutline>("shuit_peij2_2").enabled = true;
		GetEntity<MeshOutline>("shuit_peij2_3").enabled = true;
		GetEntity<MeshOutline>("shuit_peij2_4").enabled = true;
		GetEntity<MeshOutline>("shuit_peij2_5").enabled = true;
		GetEntity<MeshOutline>("shuit_peij2_6").enabled = true;
		GetEntity<MeshOutline>("shuit_peij2_7").enabled = true;
		GetEntity<BoundingBox>("lixb_shuit2").enabled = true;
		GetEntity<Interactable>("lixb_shuit2").OnClick.AddListener(Onlixb_shuit2Click);
		(GetEntity<Interactable>("lixb_shuit2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(Onlixb_shuit2Click);
	}

	/// <summary>
	/// Also reached as the action of the 倒水 task. UnityEvent.RemoveListener leaves an event
	/// unchanged when the handler is not registered, so this runs the same on either path.
	/// </summary>
	private void Onlixb_shuit2Click()
	{
		GetEntity<Interactable>("lixb_shuit2").OnClick.RemoveListener(Onlixb_shuit2Click);
		(GetEntity<Interactable>("lixb_shuit2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(Onlixb_shuit2Click);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		GetEntity<BoxCollider>("lixb_shuit2").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_1").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_2").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_3").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_4").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_5").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_6").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_7").enabled = false;
		GetEntity<BoundingBox>("lixb_shuit2").enabled = false;

		DisplayEntity(false, "lixb_shuit2", "tx1");
		// lixb_shuit is shown again but not re-armed; its collider, outline and bounding box stay
		// off from its own click.
		DisplayEntity(true, "lixb_shuit");

		// Starts the second round of the two handles, in the same order as the first.
		AgainEnableba_bshou2();
	}

	/// <summary>
	/// Second-round arming of ba_bshou 2 with a different handler; OnEnd's RemoveAllListeners
	/// clears whichever round is pending.
	/// </summary>
	private void AgainEnableba_bshou2()
	{
		GetEntity<BoxCollider>("ba_bshou 2").enabled = true;
		GetEntity<MeshOutline>("ba_bshou 2").enabled = true;
		GetEntity<BoundingBox>("ba_bshou 2").enabled = true;
		GetEntity<Interactable>("ba_bshou 2").OnClick.AddListener(OnAgainba_bshou2Click);
		(GetEntity<Interactable>("ba_bshou 2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(OnAgainba_bshou2Click);
	}
	private async void OnAgainba_bshou2Click()
	{
		GetEntity<Interactable>("ba_bshou 2").OnClick.RemoveListener(OnAgainba_bshou2Click);
		(GetEntity<Interactable>("ba_bshou 2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(OnAgainba_bshou2Click);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		// Turns the handle back to (90, 0, 0) over 1 s, undoing the first-round turn to zero.
		GetEntity<EntityItem>("ba_bshou 2").transform.DOLocalRotate(new Vector3(90, 0, 0), 1f);

		GetEntity<BoxCollider>("ba_bshou 2").enabled = false;
		GetEntity<MeshOutline>("ba_bshou 2").enabled = false;
		GetEntity<BoundingBox>("ba_bshou 2").enabled = false;
		AddTask("AgainEnableba_bshou", 1f, 1, null, null, AgainEnableba_bshou);
	}

	/// <summary>
	/// Runs through the AgainEnableba_bshou task after the second ba_bshou 2 click; it hides tx3,
	/// shown by the pour task, and 1-dong, and shows 2-jing before arming ba_bshou.
	/// </summary>
	private void AgainEnableba_bshou()
	{
		DisplayEntity(false, "tx3","1-dong");
		DisplayEntity(true, "2-jing");

		GetEntity<BoxCollider>("ba_bshou").enabled = true;
		GetEntity<MeshOutline>("ba_bshou").enabled = true;
		GetEntity<BoundingBox>("ba_bshou").enabled = true;
		GetEntity<Interactable>("ba_bshou").OnClick.AddListener(OnAgainba_bshouClick);
		(GetEntity<Interactable>("ba_bshou").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(OnAgainba_bshouClick);
	}

	private async void OnAgainba_bshouClick()
	{
		GetEntity<Interactable>("ba_bshou").OnClick.RemoveListener(OnAgainba_bshouClick);
		(GetEntity<Interactable>("ba_bshou").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(OnAgainba_bshouClick);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		// Turns ba_bshou to (0, 0, 90), the angle OnEnd also writes, then arms fangbz_peij_4 at
		// once with no timed task.
		GetEntity<EntityItem>("ba_bshou").transform.DOLocalRotate(new Vector3(0, 0, 90), 1f);
		GetEntity<BoxCollider>("ba_bshou").enabled = false;
		GetEntity<MeshOutline>("ba_bshou").enabled = false;
		GetEntity<BoundingBox>("ba_bshou").enabled = false;
		Enablefangbz_peij_4();
	}

	private void Enablefangbz_peij_4()
	{
		GetEntity<BoxCollider>("fangbz_peij_4").enabled = true;
		GetEntity<MeshOutline>("fangbz_peij_4").enabled = true;
		GetEntity<BoundingBox>("fangbz_peij_4").enabled = true;
		GetEntity<Interactable>("fangbz_peij_4").OnClick.AddListener(Onfangbz_peij_4Click);
		(GetEntity<Interactable>("fangbz_peij_4").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(Onfangbz_peij_4Click);
	}

	private async void Onfangbz_peij_4Click()
	{
		GetEntity<Interactable>("fangbz_peij_4").OnClick.RemoveListener(Onfangbz_peij_4Click);
		(GetEntity<Interactable>("fangbz_peij_4").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(Onfangbz_peij_4Click);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		// Moves the part on local Z to -0.0398 over half a second. OnEnd puts back its starting
		// position.
		GetEntity<EntityItem>("fangbz_peij_4").transform.DOLocalMoveZ(-0.0398f, 0.5f, false);

		GetEntity<BoxCollider>("fangbz_peij_4").enabled = false;
		GetEntity<MeshOutline>("fangbz_peij_4").enabled = false;
		GetEntity<BoundingBox>("fangbz_peij_4").enabled = false;
		// Waits 500 ms, the same length as the slide above, before changing what is shown.
		await UniTask.Delay(500);
		// NormalRunDevice is checked after each await; OnEnd hides it, so a reset during the 500
		// ms wait or the frame wait returns here instead of showing parts and starting tweens
		// after the reset.
		if (!GetEntityState("NormalRunDevice")) return;
		DisplayEntity(true, "fangbz_peij_2High","tx5","1-dong","tx7");
		DisplayEntity(false, "2-jing");
		// Waits one frame after the visibility changes before animation 3 is played with
		// AnimSpeedProgress.End.
		await UniTask.NextFrame();
		if (!GetEntityState("NormalRunDevice")) return;
		AnimatorControllerManager.Instance.PlayAnim("3", AnimSpeedProgress.End);
		
		// Turns three yalb_peij parts about local Z over 1 s to -126, -81 and -34 degrees; OnEnd
		// kills these tweens and sets all three back to zero.
		GetEntity<EntityItem>("yalb_peij_7").transform.DOLocalRotate(new Vector3(0, 0, -126), 1f);
		GetEntity<EntityItem>("yalb_peij_5").transform.DOLocalRotate(new Vector3(0, 0, -81), 1f);
		GetEntity<EntityItem>("yalb_peij_9").transform.DOLocalRotate(new Vector3(0, 0, -34), 1f);
		// Arms zhafa_pj_8 through the Enablezhafa_pj_8 task, given 1f and a count of 1.
		AddTask("Enablezhafa_pj_8", 1f, 1, null, null, Enablezhafa_pj_8);
	}

	private void Enablezhafa_pj_8()
	{
		GetEntity<BoxCollider>("zhafa_pj_8").enabled = true;
		GetEntity<MeshOutline>("zhafa_pj_8").enabled = true;
		GetEntity<BoundingBox>("zhafa_pj_8").enabled = true;
		GetEntity<Interactable>("zhafa_pj_8").OnClick.AddListener(Onzhafa_pj_8Click);
		// The 电机转动 task gets MotorRotation as its action, 0.02f and a count of 0; OnEnd is the
		// only place here that deletes it, not the zhafa_pj_8 click.
		AddTask("电机转动",0.02f,0,null,null, MotorRotation);
		(GetEntity<Interactable>("zhafa_pj_8").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.AddListener(Onzhafa_pj_8Click);
	}

	/// <summary>
	/// Each call adds -10 degrees about local Z to all eight cached transforms. localEulerAngles is
	/// computed from the stored rotation on each read, so the Z value stays within 0 to 360 instead
	/// of counting down without bound.
	/// </summary>
	private void MotorRotation()
	{
		lxb_dj_b.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
		lxb_dj_yl.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
		lxb_z_bz_.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
		lxb_z_yl_a_.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
		lxb_z_dl.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
		lxb_z_bl.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
		lxb_z_zc.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
		lxb_z_zc1.transform.localEulerAngles += new Vector3(0f, 0f, -10f);
	}

	/// <summary>
	/// Last step of the chain: nothing is armed after this handler.
	/// </summary>
	private async void Onzhafa_pj_8Click()
	{
		GetEntity<Interactable>("zhafa_pj_8").OnClick.RemoveListener(Onzhafa_pj_8Click);
		(GetEntity<Interactable>("zhafa_pj_8").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveListener(Onzhafa_pj_8Click);
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
		GetEntity<BoxCollider>("zhafa_pj_8").enabled = false;
		GetEntity<MeshOutline>("zhafa_pj_8").enabled = false;
		GetEntity<BoundingBox>("zhafa_pj_8").enabled = false;

		var zhafa_pj_8 = GetEntity<EntityItem>("zhafa_pj_8").transform;
		// A local captured by the lambda below, so each click starts the count at 0 and the lambda
		// keeps its own copy between runs.
		int zhafa_pj_8Rotate = 0;
		// The 显示tx8 task carries a lambda that hides guanz_peij_7 and plays animation 4; OnEnd
		// deletes this task and shows guanz_peij_7 again.
		AddTask("显示tx8", 1f, 1, null, () =>
		{
			DisplayEntity(false, "guanz_peij_7"); 
			AnimatorControllerManager.Instance.PlayAnim("4");
		});
		// Each run of the 阀门转动 task adds 2 to the counter and writes it as an absolute Z angle, so
		// after n runs the valve sits at 2n degrees: 45 runs give 90, and 360 runs would give 720,
		// two full turns.
		AddTask("阀门转动", 0.01f, 360, null, () => { }, () =>
		{
			zhafa_pj_8Rotate += 2;
			zhafa_pj_8.localEulerAngles = new Vector3(0, 0, zhafa_pj_8Rotate);
		});
	}

    /// <summary>
    /// Left empty; the reset of this run is done in OnEnd.
    /// </summary>
    public override void EndComponent()
    {
    }

    /// <summary>
    /// Works from whatever step the run reached: shows Device again, hides NormalRunDevice, then
    /// undoes listeners, tasks, arming, visibility and poses.
    /// </summary>
    [AddListenerEvent]
    private void OnEnd()
    {
		DisplayEntity(true,"Device");
		DisplayEntity(false, "NormalRunDevice");

		// RemoveAllListeners clears first- and second-round handlers alike, so no step needs to be
		// known.
		GetEntity<Interactable>("ba_bshou 2").OnClick.RemoveAllListeners();
		GetEntity<Interactable>("ba_bshou").OnClick.RemoveAllListeners();
		GetEntity<Interactable>("lixb_shuit").OnClick.RemoveAllListeners();
		GetEntity<Interactable>("lixb_shuit2").OnClick.RemoveAllListeners();
		GetEntity<Interactable>("fangbz_peij_4").OnClick.RemoveAllListeners();
		GetEntity<Interactable>("zhafa_pj_8").OnClick.RemoveAllListeners();

		(GetEntity<Interactable>("ba_bshou 2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveAllListeners();
		(GetEntity<Interactable>("ba_bshou").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveAllListeners();
		(GetEntity<Interactable>("lixb_shuit").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveAllListeners();
		// Of the six touch receivers, only lixb_shuit2's is cleared under a condition:
		// GetEntityState must report lixb_shuit2 true.
		if(GetEntityState("lixb_shuit2")) (GetEntity<Interactable>("lixb_shuit2").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveAllListeners();	
		(GetEntity<Interactable>("fangbz_peij_4").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveAllListeners();
		(GetEntity<Interactable>("zhafa_pj_8").InteractableEvents[0].Receiver as InteractableOnTouchReceiver).OnTouchStart.RemoveAllListeners();

		// Deletes tasks by the names given in AddTask, covering the pending arming steps, the pour
		// step and the repeating motor and valve tasks.
		DeleteTask("Enableba_bshou");
		DeleteTask("Enablelixb_shuit");
		DeleteTask("倒水");
		DeleteTask("AgainEnableba_bshou");
		DeleteTask("Enablezhafa_pj_8");
		DeleteTask("阀门转动");
		DeleteTask("电机转动");
		DeleteTask("显示tx8");

		// Disarms every part whatever step was reached, including parts that were never armed in
		// this run.
		GetEntity<BoxCollider>("ba_bshou 2").enabled = false;
		GetEntity<MeshOutline>("ba_bshou 2").enabled = false;
		GetEntity<BoundingBox>("ba_bshou 2").enabled = false;
		GetEntity<BoxCollider>("ba_bshou").enabled = false;
		GetEntity<MeshOutline>("ba_bshou").enabled = false;
		GetEntity<BoundingBox>("ba_bshou").enabled = false;
		GetEntity<BoxCollider>("lixb_shuit").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_1").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_2").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_3").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_4").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_5").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_6").enabled = false;
		GetEntity<MeshOutline>("shuit_peij_7").enabled = false;
		GetEntity<BoundingBox>("lixb_shuit").enabled = false;
		GetEntity<BoxCollider>("lixb_shuit2").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_1").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_2").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_3").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_4").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_5").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_6").enabled = false;
		GetEntity<MeshOutline>("shuit_peij2_7").enabled = false;
		GetEntity<BoundingBox>("lixb_shuit2").enabled = false;
		GetEntity<BoxCollider>("fangbz_peij_4").enabled = false;
		GetEntity<MeshOutline>("fangbz_peij_4").enabled = false;
		GetEntity<BoundingBox>("fangbz_peij_4").enabled = false;
		GetEntity<BoxCollider>("zhafa_pj_8").enabled = false;
		GetEntity<MeshOutline>("zhafa_pj_8").enabled = false;
		GetEntity<BoundingBox>("zhafa_pj_8").enabled = false;

		// 1-dong is in both lists; the show call runs second, so 1-dong ends shown.
		DisplayEntity(false, "lixb_shuit2", "tx1", "tx3","tx5","1-dong","2-jing","fangbz_peij_2High","tx7");
        DisplayEntity(true, "lixb_shuit", "1-dong", "guanz_peij_7");
		   
		// A turn or slide still running would carry its part away from the pose written below.
		GetEntity<EntityItem>("ba_bshou 2").transform.DOKill();
		GetEntity<EntityItem>("ba_bshou").transform.DOKill();
		GetEntity<EntityItem>("yalb_peij_5").transform.DOKill();
		GetEntity<EntityItem>("yalb_peij_7").transform.DOKill();
		GetEntity<EntityItem>("yalb_peij_9").transform.DOKill();
		GetEntity<EntityItem>("fangbz_peij_4").transform.DOKill();
		// Writes the handles at the angles the second round turns them to, the yalb_peij parts and
		// zhafa_pj_8 at zero, and fangbz_peij_4 at the saved position; zhafa_pj_8 needs no DOKill
		// because its turn comes from the valve task deleted above.
		GetEntity<EntityItem>("ba_bshou 2").transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		GetEntity<EntityItem>("ba_bshou").transform.localEulerAngles = new Vector3(0f, 0f, 90f);
		GetEntity<EntityItem>("yalb_peij_5").transform.localEulerAngles = Vector3.zero;
		GetEntity<EntityItem>("yalb_peij_7").transform.localEulerAngles = Vector3.zero;
		GetEntity<EntityItem>("yalb_peij_9").transform.localEulerAngles = Vector3.zero;
		GetEntity<EntityItem>("fangbz_peij_4").transform.localPosition = fangbz_peij_4Position;
		GetEntity<EntityItem>("zhafa_pj_8").transform.localEulerAngles = Vector3.zero;
	}
}
