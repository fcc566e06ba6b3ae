using UnityEngine;

/// <summary>The stage-won panel (UIGP/systemWin): the stage, its info and the missions done (1) per slot.</summary>
public class SystemWinController : MonoBehaviour
{
    public int curStage;
    public StageInfo _stageInfo;
    public int[] isCompleteMission = new int[3];
}
