using UnityEngine;

/// <summary>The stage-lost panel (UIGP/systemLose): the stage and the missions done (1) per slot.</summary>
public class SystemLoseController : MonoBehaviour
{
    public int curStage;
    public int[] isCompleteMission = new int[3];
}
