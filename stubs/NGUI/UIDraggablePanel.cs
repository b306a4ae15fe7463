// Stand-in for the UI plug-in's UIDraggablePanel (a scroll view; the game moves its transform itself).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
