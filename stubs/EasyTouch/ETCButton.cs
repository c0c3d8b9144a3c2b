// Stand-in for EasyTouch Controls' on-screen button ETCButton (the plug-in is not available here).
using UnityEngine;

// Only its enabled flag and transform are used; the host raises the wired handlers itself.
public class ETCButton : MonoBehaviour
{
}
