/*
 * Walks the normal-run scene through its sequence with click, touch and wait commands and checks
 * each part's state line, then checks that OnEnd stops pending timed work and puts parts back.
 * Waits are long enough for each turn or move to end; fragments such as "rot (0, 0, -" only
 * require a motor part to have turned.
 */
using Xunit;

public class NormalRunTests
{
    private const string Init = "call NormalRunSceneComponent.OnInit";
    private const string End = "call NormalRunSceneComponent.OnEnd";

    [Fact]
    public void SequenceRunsThroughToTheValve()
    {
        // Expected path: ba_bshou 2 turns from (90, 0, 0) to (0, 0, 0); touching ba_bshou readies
        // shuit_peij_7; clicking lixb_shuit swaps in lixb_shuit2, shows tx1 and starts Animator3;
        // 30 s later lixb_shuit and tx3 return.
        string output = Session.Run(Init, "state Animator3", "state Animator4", "state ba_bshou 2",
            "click ba_bshou 2", "wait 1", "state ba_bshou 2", "state ba_bshou",
            "touch ba_bshou", "wait 1", "state shuit_peij_7",
            "click lixb_shuit", "state lixb_shuit", "state lixb_shuit2", "state tx1", "state Animator3",
            "wait 30", "state lixb_shuit", "state lixb_shuit2", "state tx3", "state ba_bshou 2",
            "click ba_bshou 2", "wait 1", "state ba_bshou 2", "state tx3", "state 1-dong", "state 2-jing",
            "touch ba_bshou", "wait 1", "state ba_bshou", "state fangbz_peij_4",
            "click fangbz_peij_4", "wait 0.5", "state fangbz_peij_4", "state fangbz_peij_2High", "state tx5", "state tx7", "state 1-dong", "state 2-jing",
            "wait 1.05", "state Animator3", "state yalb_peij_7", "state yalb_peij_5", "state yalb_peij_9", "state zhafa_pj_8",
            "wait 0.1", "state lxb_dj_b", "state NormalRunDevicelxb_z_zc1",
            "click zhafa_pj_8", "wait 1", "state guanz_peij_7", "state Animator4", "wait 3", "state zhafa_pj_8");
        // fangbz_peij_4 reaches z -0.0398 within 0.5 s; 1.05 s on, Animator3 stands at time 1 with
        // speed 0 and three parts read z angles -126, -81 and -34; zhafa_pj_8's click hides
        // guanz_peij_7, starts Animator4 and leaves it at 720 after 3 s.
        Session.InOrder(output,
            "\nAnimator3 active", "anim 3 at 0 speed 0", "\nAnimator4 active", "anim 4 at 0 speed 0",
            "\nba_bshou 2 active pos (0, 0, 0) rot (90, 0, 0)", "on: Interactable MeshOutline BoundingBox BoxCollider off:",
            "\naudio: ButtonPress\nba_bshou 2 active pos (0, 0, 0) rot (0, 0, 0)", "off: MeshOutline BoundingBox BoxCollider",
            "\nba_bshou active", "on: Interactable MeshOutline BoundingBox BoxCollider",
            "\naudio: ButtonPress\nshuit_peij_7 active", "on: MeshOutline",
            "\naudio: ButtonPress\nlixb_shuit inactive", "\nlixb_shuit2 active", "\ntx1 active", "anim 3 at 0 speed 1",
            "\naudio: ButtonPress\nlixb_shuit active", "\nlixb_shuit2 inactive", "\ntx3 active", "\nba_bshou 2 active", "on: Interactable MeshOutline",
            "\naudio: ButtonPress\nba_bshou 2 active pos (0, 0, 0) rot (90, 0, 0)", "\ntx3 inactive", "\n1-dong inactive", "\n2-jing active",
            "\naudio: ButtonPress\nba_bshou active pos (0, 0, 0) rot (0, 0, 90)", "\nfangbz_peij_4 active", "on: Interactable MeshOutline BoundingBox BoxCollider",
            "\naudio: ButtonPress\nfangbz_peij_4 active pos (-0.015, 0.2708, -0.0398)", "\nfangbz_peij_2High active", "\ntx5 active", "\ntx7 active", "\n1-dong active", "\n2-jing inactive",
            "anim 3 at 1 speed 0", "rot (0, 0, -126)", "rot (0, 0, -81)", "rot (0, 0, -34)", "\nzhafa_pj_8 active", "on: Interactable MeshOutline BoundingBox BoxCollider",
            "\nlxb_dj_b active pos (0, 0, 0) rot (0, 0, -", "\nNormalRunDevicelxb_z_zc1 active pos (0, 0, 0) rot (0, 0, -",
            "\naudio: ButtonPress\nguanz_peij_7 inactive", "anim 4 at 0 speed 1", "\nzhafa_pj_8 active pos (0, 0, 0) rot (0, 0, 720)");
        // Eight sounds: seven clicks and touches, plus one as the 30 s wait ends, before
        // lixb_shuit returns.
        Assert.Equal(8, output.Split("audio:").Length - 1);
    }

    [Fact]
    public void EndStopsEveryTaskAndResetsTheScene()
    {
        // End follows lixb_shuit's click at once, so the 31 s wait must not bring back tx3; after
        // Init, clicking ba_bshou before ba_bshou 2 is refused.
        string output = Session.Run(Init, "click ba_bshou 2", "wait 1", "click ba_bshou", "wait 1", "click lixb_shuit",
            End, "wait 31", "state tx3", "state lixb_shuit", "state lixb_shuit2", "state Device", "state NormalRunDevice", "state ba_bshou 2",
            Init, "click ba_bshou", "click ba_bshou 2", "wait 1", "state ba_bshou", "click ba_bshou", End, "wait 1", "state ba_bshou");
        Session.InOrder(output,
            "\ntx3 inactive", "\nlixb_shuit active", "off: MeshOutline BoundingBox BoxCollider", "\nlixb_shuit2 inactive",
            "\nDevice active", "\nNormalRunDevice inactive", "\nba_bshou 2 active (parent hidden) pos (0, 0, 0) rot (90, 0, 0)", "off: MeshOutline BoundingBox BoxCollider",
            "\nba_bshou takes no input now\naudio: ButtonPress\nba_bshou active", "on: Interactable MeshOutline BoundingBox BoxCollider",
            "\nba_bshou active (parent hidden) pos (0, 0, 0) rot (0, 0, 90)");
        // Five sounds: three before End and two after Init, none from the cancelled 30 s step.
        Assert.Equal(5, output.Split("audio:").Length - 1);
    }

    [Fact]
    public void EndStopsTheMotorAndPutsThePartsBack()
    {
        string output = Session.Run(Init, "click ba_bshou 2", "wait 1", "click ba_bshou", "wait 1", "click lixb_shuit", "wait 30",
            "click ba_bshou 2", "wait 1", "click ba_bshou", "click fangbz_peij_4", "wait 1.6", "click zhafa_pj_8", "wait 1",
            End, "state lxb_dj_b", "wait 1", "state lxb_dj_b", "state guanz_peij_7", "state fangbz_peij_4");
        // The first lxb_dj_b line must be followed at once by the same text, so the motor did not
        // turn in the second after End.
        int at = output.IndexOf("\nlxb_dj_b");
        string first = output.Substring(at, output.IndexOf('\n', at + 1) - at);
        Assert.Contains(first + "\n" + first.Substring(1), output);
        // fangbz_peij_4 is back at z 0 with x and y unchanged, so its move changed only z.
        Session.InOrder(output, "\nguanz_peij_7 active", "\nfangbz_peij_4 active (parent hidden) pos (-0.015, 0.2708, 0)");
    }
}
