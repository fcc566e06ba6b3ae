/*
 * Lists Left, Right, Up and Down as the door directions.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
    public enum DoorDirection { Left, Right, Up, Down }
}
