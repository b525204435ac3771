/*
 * Component holding a single public string, editable in the Inspector, empty by default.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour
{
    public string soundStr = "";
}
