using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Loading" scene's root: on the first start it loads the data tables and the save, then goes
/// on to the scene that GameManager.indexLoading names (0 the main menu, 1 a campaign stage). A new
/// game (tutorial step 0) goes on to the tutorial stage, whose scripted loss moves it on to step 1.
/// The first start also makes the ad wrapper and the purchases (InappController), which live across
/// scenes, and starts counting mission progress.
/// </summary>
public class LoadingController : MonoBehaviour
{
    static readonly string[] scenes = { "Main", "GamePlay", null, "DeadCity", null, "GoldDungeon", null, "WorldBoss" };
    static bool loaded;

    void Start()
    {
        if (!loaded)
        {
            loaded = true;
            Debug.Log(GameManager.LoadGame() ? "Save loaded" : "New game");
            MissionSystemConfigs.RegisterListeners();
            new GameObject("AdsVideoController").AddComponent<AdsVideoController>();
            new GameObject("InappController").AddComponent<InappController>();
            new GameObject("PlaytimeCounter").AddComponent<PlaytimeCounter>();
        }
        if (GameManager.Tutorial == 0)
        {
            GameManager.stage = StageType.Tutorial;
            GameManager.indexLoading = 1;
        }
        SceneManager.LoadScene(scenes[GameManager.indexLoading]);
    }
}
