// Stand-in for UnityEngine.EventSystems: the pointer-handler interfaces, PointerEventData,
// UIBehaviour, and an EventSystem that does no raycasting. Whether the pointer is over UI is a flag
// the Player sets for the frame (EventSystem.PointerOverUI, cleared at EngineLoop.FrameEnd); the
// Player calls the handlers itself when it taps a button.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}

	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem
	{
		private static EventSystem sCurrent;

		// Set by the Player for one frame: the pointer (mouse or any touch) is on a UI element.
		public static bool PointerOverUI;

		static EventSystem()
		{
			EngineLoop.FrameEnd += () => PointerOverUI = false;
		}

		public static EventSystem current
		{
			get => sCurrent ?? (sCurrent = new EventSystem());
		}

		public bool IsPointerOverGameObject() => PointerOverUI;
		public bool IsPointerOverGameObject(int pointerId) => PointerOverUI;
	}
}
