using System;
using System.Collections.Generic;
using UnityEngine;
using VallezaFramework;

/// <summary>
/// 练习模式场景中，装配模块业务。Only its assembly entry is used, by the assessment mode.
/// </summary>
public class PracticeModeDeviceAssemblySceneComponent : SceneComponent
{
    /// <summary>
    /// One assembly step: the part, its target marker and outlines, and its poses.
    /// </summary>
    [Serializable]
    public class DeviceAssemblyEntity
    {
        public string deviceEntityName;
        public string targetEntity;
        public List<string> highEntityNameList = new List<string>();
        public Vector3 scatterPosition;
        public Vector3 targetPosition;
        public Vector3 targetRotation;
    }
}
