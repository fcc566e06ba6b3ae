using UnityEngine;

/// <summary>The pet follows the controlled hero (Player), one unit behind it, at 3 units a second.</summary>
public class PetController : MonoBehaviour
{
    public GameObject Player;
    public GameObject _UIGamePlay;
    public bool isMove;

    /// <summary>The joystick moved the hero: the pet starts following.</summary>
    public void ChangeIsMove()
    {
        isMove = true;
    }

    void Update()
    {
        if (Player == null)
        {
            return;
        }
        Vector3 spot = Player.transform.position - new Vector3(1f, 0f, 0f);
        if (isMove || Vector2.Distance(transform.position, spot) > 2f)
        {
            transform.position = Vector3.MoveTowards(transform.position, spot, 3f * Time.deltaTime);
            isMove = Vector2.Distance(transform.position, spot) > 0.05f;
        }
    }
}
