/*
 * Drives the assessment-mode window with text commands passed to Session.Run and matches the
 * returned output against expected fragments. The cases cover the opening layout, snapping a
 * released part onto its target, refusing out-of-order and distant releases, the Return button's
 * focus and release rules, and starting over after a hide. The score line lists 15 entries,
 * indexed 0 to 14.
 */
using Xunit;

public class AssessmentModeTests
{
    private const string Show = "show AssessmentModeDeviceAssembly";
    private const string Scores = "call AssessmentModeDeviceAssemblySceneComponent.GetAssemblyScore";

    [Fact]
    public void ShowStartsTheRun()
    {
        string output = Session.Run(Show, "wait 2", "state DZ", "state BZ", "state DZTarget", Scores);
        Session.InOrder(output,
            "\nDZ active pos (0, 0.3, 0.6)", "on: Interactable ObjectManipulator BoundsControl BoxCollider off: MeshOutline",
            "\nBZ active pos (2.8, 0.3, 0.6)", "\nDZTarget active",
            "\n0=0, 1=0, 2=0, 3=0, 4=0, 5=0, 6=0, 7=0, 8=0, 9=0, 10=0, 11=0, 12=0, 13=0, 14=0\n");
    }

    [Fact]
    public void PlacingAPartSnapsLocksAndScoresIt()
    {
        string output = Session.Run(Show, "wait 2", "press DZ", "move DZ 0.05 0.02 -0.05", "release DZ",
            "state DZ", "state DZTarget", "move DZ 1 1 1", Scores);
        // The release point (0.05, 0.02, -0.05) lies about 0.073 from the snapped (0, 0, 0); the
        // part then keeps only Interactable on, its target hides, a later move is refused, and
        // entry 0 reads 6.6666665, the float value of 100/15.
        Session.InOrder(output,
            "\nDZ active pos (0, 0, 0) rot (0, 0, 0) scale (1, 1, 1) on: Interactable off: ObjectManipulator BoundsControl MeshOutline BoxCollider",
            "\nDZTarget inactive", "\nDZ takes no input now", "\n0=6.6666665, 1=0,");
    }

    [Fact]
    public void OneStepOutOfOrderScoresNothingFromThereOn()
    {
        // After DZ is placed, ZC1 is released out of turn, so BG's later release is expected to
        // score 0, as is every entry after it.
        string output = Session.Run(Show, "wait 2",
            "press DZ", "move DZ 0 0 0", "release DZ",
            "press ZC1", "move ZC1 0.4 0 0", "release ZC1",
            "press BG", "move BG 0.2 0 0", "release BG", Scores);
        Session.InOrder(output, "\n0=6.6666665, 1=0, 2=0, 3=0");
    }

    [Fact]
    public void AFarReleaseChangesNothingAndMayBeTriedAgain()
    {
        // The first release, about 0.141 from the origin, leaves the part free and unscored; the
        // second, 0.05 away, snaps and scores.
        string output = Session.Run(Show, "wait 2",
            "press DZ", "move DZ 0.1 0.1 0", "release DZ", "state DZ", "state DZTarget", Scores,
            "press DZ", "move DZ 0.05 0 0", "release DZ", Scores);
        Session.InOrder(output,
            "\nDZ active pos (0.1, 0.1, 0)", "on: Interactable ObjectManipulator BoundsControl BoxCollider", "\nDZTarget active",
            "\n0=0, ", "\n0=6.6666665, ");
    }

    [Fact]
    public void ButtonsOpenTheNextWindowOnlyWhenReleasedOnTheButton()
    {
        // Focus alone swaps ReturnSelect and ReturnNoSelect; press and release without focus play
        // only ButtonPress and open nothing; with focus the release adds ButtonUnpress and
        // ExitAssessmentMode appears between 0.2 and 0.25 s later.
        string output = Session.Run(Show,
            "focus Return", "state ReturnSelect", "state ReturnNoSelect", "unfocus Return", "state ReturnSelect", "state ReturnNoSelect",
            "press Return", "release Return", "wait 1", "state ExitAssessmentMode",
            "focus Return", "press Return", "release Return", "wait 0.2", "state Return", "wait 0.05",
            "state Return", "state ShowScore", "state ExitAssessmentMode",
            "call AssessmentModeDeviceAssembly.ShowReturnAndSubmitScore", "state Return", "state ReturnNoSelect", "state ReturnSelect",
            "poke ShowScore", "wait 0.25", "state SubmitScore");
        Session.InOrder(output,
            "\nReturnSelect active", "\nReturnNoSelect inactive", "\nReturnSelect inactive", "\nReturnNoSelect active",
            "\naudio: ButtonPress\nExitAssessmentMode inactive",
            "\naudio: ButtonPress\naudio: ButtonUnpress\nReturn active", "\nReturn inactive", "\nShowScore inactive", "\nExitAssessmentMode active",
            "\nReturn active", "\nReturnNoSelect active", "\nReturnSelect inactive",
            "\naudio: ButtonPress\naudio: ButtonUnpress\nSubmitScore active");
    }

    [Fact]
    public void HidingResetsAndShowingAgainStartsOver()
    {
        // Hiding mid-run puts BG back at (0.2, 0, 0.3) with its target hidden, and after the next
        // show every score starts at 0 again.
        string output = Session.Run(Show, "wait 2", "press DZ", "move DZ 0 0 0", "release DZ", "press BG", "move BG 0.5 0.5 0.5",
            "focus Return", "release Return", "wait 0.3", "unfocus Return",
            "hide AssessmentModeDeviceAssembly", "state BG", "state BGTarget", "state Return", "state ReturnNoSelect",
            Show, "press Return", Scores,
            "wait 2", "press DZ", "move DZ 0 0 0", "release DZ", "press BG", "move BG 0.2 0 0", "release BG", Scores);
        Session.InOrder(output,
            "\nBG active pos (0.2, 0, 0.3)", "\nBGTarget inactive", "\nReturn active", "\nReturnNoSelect active",
            "under Return\naudio: ButtonPress\n0=0, 1=0,", "\n0=6.6666665, 1=6.6666665, 2=0");
    }
}
