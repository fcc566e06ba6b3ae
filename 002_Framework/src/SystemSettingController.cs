using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The battle's pause panel (UIGP/systemSetting), opened by the HUD with time stopped; pointMid is
/// where the HUD opens its panels. Resume closes it and lets time run; quit leaves the stage for
/// the menu through the Loading scene.
/// </summary>
public class SystemSettingController : MonoBehaviour
{
    public Transform pointMid;

    public void OnclickResume()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    public void OnclickQuit()
    {
        Time.timeScale = 1;
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
}
