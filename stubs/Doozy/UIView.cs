// Stand-in for Doozy's Doozy.Engine.UI namespace (the scripts import it but use none of its members).
using UnityEngine;

namespace Doozy.Engine.UI
{
    public class UIView : MonoBehaviour
    {
    }
}
