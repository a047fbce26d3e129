using UnityEngine;
using VallezaFramework;

/// <summary>
/// 提交成绩界面
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SubmitScore : BaseWindow
{
}
