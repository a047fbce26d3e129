using UnityEngine;
using VallezaFramework;

/// <summary>
/// 结构认知结束界面
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class EndStructuralCognition : BaseWindow
{
}
