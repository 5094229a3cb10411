using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which play modes of each stage are built, for the first and third steps, and the scene names to
/// load for them, all indexed by stage. The lists are inspector values.
/// </summary>
public class StageDevelopementManager : MonoBehaviour
{
    public static StageDevelopementManager Ins;

    [System.Serializable]
    public class StageDevelopeInform
    {
        public bool IsStepPracticeDevelope;
        public bool IsStepNormalDevelope;
        public bool IsStepChallengeDevelope;
    }

    public List<StageDevelopeInform> IsStepOneDevelopeList = new List<StageDevelopeInform>();
    public List<StageDevelopeInform> IsStepThirdDevelopeList = new List<StageDevelopeInform>();

    public List<string> ThemeStepOneSceneNameList = new List<string>();
    public List<string> ThemeStepThirdSceneNameList = new List<string>();
    public List<string> ThemeTotalSceneNameList = new List<string>();

    void Awake()
    {
        Ins = this;
    }
}
