// Stand-in for Unity's engine: UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        /// <summary>
        /// Only AddListener is offered; Unity's UnityEvent also has RemoveListener and
        /// RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>The scene's event system; the scene gets one on first use.</summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem current_;
        public static EventSystem current
        {
            get
            {
                // When none is set one is created in this stub; Unity's EventSystem.current stays
                // null until an EventSystem is enabled.
                if (current_ == null) current_ = new GameObject("EventSystem").AddComponent<EventSystem>();
                return current_;
            }
        }

        void OnEnable() => current_ = this;

        /// <summary>True while a press on a UI object (one with a RectTransform) is being handled.</summary>
        public bool IsPointerOverGameObject() => Input.target != null && Input.target.transform is RectTransform;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
