using UnityEngine;
using VallezaFramework;

/// <summary>
/// 退出考核模式界面
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class ExitAssessmentMode : BaseWindow
{
}
