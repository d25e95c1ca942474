// Stand-in for UnityEngine.EventSystems and UnityEngine.AI: the pointer data a drag carries (the
// host plays the event system and delivers drags), and the navigation types the AI tasks declare.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit { }
    public class NavMeshPath { }
}
