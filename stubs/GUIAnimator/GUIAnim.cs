// Stand-in for the GUIAnimator plug-in's namespace (the scripts import it but use none of its members).
using UnityEngine;

namespace GUIAnimator
{
    public class GUIAnim : MonoBehaviour
    {
    }
}
