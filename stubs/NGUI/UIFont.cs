// Stand-in for the UI plug-in's UIFont (a bitmap font; blank here).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
