using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mail box. Only its list is named by the code in this version (a loaded save starts it empty);
/// a mail is kept by its text.
/// </summary>
public class SystemMailController : MonoBehaviour
{
    public static List<string> listMail = new List<string>();
}
