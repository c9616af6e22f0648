// Stands in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems) and TextMeshPro's text: only the
// members that the game's scripts and its start call.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }

    // Places its object's active children in a row from the object's position when their number changes.
    public class HorizontalLayoutGroup : Component
    {
        public float spacing;
        int placed = -1;

        /// <summary>
        /// The row is laid out again only when the count of active children changes, so a child
        /// moved with the count unchanged keeps its place. Unity rebuilds a layout whenever it is
        /// marked dirty.
        /// </summary>
        internal void Place()
        {
            List<Transform> row = transform.children.FindAll(child => child.gameObject.activeInHierarchy);
            if (row.Count == placed)
            {
                return;
            }
            placed = row.Count;
            Vector3 next = transform.position;
            foreach (Transform child in row)
            {
                child.position = next;
                next.x += child.size.x + spacing;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector3 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // Each active object with an Image whose rect holds the point, topmost (latest in hierarchy order) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject gameObject in SceneManager.Hierarchy())
            {
                Vector3 offset = eventData.position + gameObject.transform.position * -1;
                Vector3 size = gameObject.transform.size;
                if (gameObject.activeInHierarchy && gameObject.GetComponent<UI.Image>() != null && Math.Abs(offset.x) * 2 < size.x && Math.Abs(offset.y) * 2 < size.y)
                {
                    raycastResults.Insert(0, new RaycastResult { gameObject = gameObject });
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
