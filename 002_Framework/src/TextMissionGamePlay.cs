using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stage's mission box on the battle HUD: the stage it names and whether its challenges show.
/// (The members the HUD calls; the mission texts come with the stage screens.)
/// </summary>
public class TextMissionGamePlay : MonoBehaviour
{
    public int idStage = -1;
    public bool isShowChallenge;

    public void SetNameMission(int stage)
    {
        idStage = stage;
    }

    public void SetTextChallenge(int stage, bool isShow)
    {
        idStage = stage;
        isShowChallenge = isShow;
    }
}
