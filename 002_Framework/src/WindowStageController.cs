using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The stage window of one map, opened by SelectMapController.OnclickMap. A map holds 12 stages; a
/// stage can be played on a difficulty once the player's key of that difficulty has reached it.
/// Picking a stage sets what the gameplay scene reads and loads it through the Loading scene.
/// </summary>
public class WindowStageController : MonoBehaviour
{
    public int idMap;
    public Transform pointParent;
    public SelectMapController _selectMap;
    /// <summary>The map's 12 stage buttons, in stage order.</summary>
    public Button[] btnStage;
    int difficult;

    void Start()
    {
        OnclickDifficult(GameManager.key_EasyHardHelll);
    }

    /// <summary>0 normal, 1 hard, 2 hell: opens the stages that difficulty has reached.</summary>
    public void OnclickDifficult(int idDifficult)
    {
        difficult = idDifficult;
        for (int i = 0; i < btnStage.Length; i++)
        {
            btnStage[i].interactable = idMap * 12 + i <= KeyStage();
        }
    }

    int KeyStage()
    {
        if (difficult == GameManager.Difficult.hard)
        {
            return GameManager.key_stageHard;
        }
        if (difficult == GameManager.Difficult.hell)
        {
            return GameManager.key_stageHell;
        }
        return GameManager.key_stageEasy;
    }

    /// <summary>Starts stage index (0 to 11) of this map, when it is open.</summary>
    public void OnclickStage(int index)
    {
        int stage = idMap * 12 + index;
        if (stage > KeyStage())
        {
            return;
        }
        GameManager.stage = stage;
        GameManager.key_EasyHardHelll = difficult;
        GameManager.indexPickStage = stage;
        GameManager.indexLoading = 1;
        Debug.Log("Stage " + stage + " on difficulty " + difficult);
        SceneManager.LoadScene("Loading");
    }

    public void OnclickClose()
    {
        _selectMap.CanClick();
        Destroy(gameObject);
    }
}
