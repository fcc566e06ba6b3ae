using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Empty behaviour with no fields or logic; Start and Update do nothing.
/// </summary>
public class ButtonDoubleExpGold : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{}
	
	// Update is called once per frame
	void Update () {

	}

}
