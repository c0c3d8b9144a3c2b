// Stand-in for UnityEngine's Canvas (Unity engine is not available here): a state holder.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }
}
