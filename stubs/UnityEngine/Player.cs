// Not a Unity API: the host's part of the stand-in. It runs frames as the engine would, and plays the loaded
// scene from typed commands (click, hover, drag, key, quit), printing a text view of the screen after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static bool quit;

        public static void Run(TextReader input, TextWriter output)
        {
            quit = false;
            Frames(30);
            output.WriteLine(View());
            for (string line = input.ReadLine(); line != null && line.Trim() != "quit"; line = input.ReadLine())
            {
                string error = Do(line);
                if (quit)
                {
                    return;
                }
                output.WriteLine(error ?? View());
            }
        }

        // Runs one typed command, then half a second of frames; returns a one-line error, or null.
        public static string Do(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string verb = words.FirstOrDefault();
            if (!new[] { "click", "hover", "drag", "key" }.Contains(verb) || words.Length != (verb == "drag" ? 3 : 2))
            {
                return $"unknown command: {command}";
            }
            if (verb == "key")
            {
                if (!Enum.TryParse(words[1], out KeyCode key))
                {
                    return $"unknown key: {words[1]}";
                }
                Input.down = key;
            }
            else
            {
                GameObject[] named = words.Skip(1).Select(Find).ToArray();
                int missing = Array.FindIndex(named, found => found == null);
                if (missing >= 0)
                {
                    return $"no active object: {words[missing + 1]}";
                }
                Input.mousePosition = named[0].transform.position;
                if (verb == "click")
                {
                    Click();
                }
                else if (verb == "drag")
                {
                    Drag(named[0], named[1].transform.position);
                }
            }
            Frames(30);
            return null;
        }

        // NAME is an active object's name, or PARENT/N for PARENT's N-th active child, counting from 1.
        public static GameObject Find(string name)
        {
            int slash = name.LastIndexOf('/');
            if (slash < 0)
            {
                return GameObject.Find(name);
            }
            List<Transform> children = Find(name.Substring(0, slash))?.transform.children.FindAll(child => child.gameObject.activeInHierarchy);
            bool found = int.TryParse(name.Substring(slash + 1), out int n) && children != null && n >= 1 && n <= children.Count;
            return found ? children[n - 1].gameObject : null;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        // Start once before the first Update, then Update, layouts, destroys and a pending scene load.
        static void Frame()
        {
            foreach (MonoBehaviour behaviour in SceneManager.Active<MonoBehaviour>())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in SceneManager.Active<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Send("Update");
                }
            }
            SceneManager.Active<HorizontalLayoutGroup>().ForEach(row => row.Place());
            Input.down = null;
            SceneManager.EndOfFrame();
        }

        static PointerEventData Pointer() => new PointerEventData(EventSystem.current) { position = Input.mousePosition };

        // Clicks the topmost object under the pointer, so a panel on top blocks what it covers.
        static void Click()
        {
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(Pointer(), hits);
            Button button = hits.Count > 0 ? hits[0].gameObject.GetComponent<Button>() : null;
            if (button != null && button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        // Hovers the object for a frame, then drags it to the point and releases it there.
        static void Drag(GameObject dragged, Vector3 point)
        {
            Frame();
            PointerEventData eventData = Pointer();
            dragged.components.OfType<IBeginDragHandler>().ToList().ForEach(handler => handler.OnBeginDrag(eventData));
            Input.mousePosition = eventData.position = point;
            dragged.components.OfType<IDragHandler>().ToList().ForEach(handler => handler.OnDrag(eventData));
            dragged.components.OfType<IEndDragHandler>().ToList().ForEach(handler => handler.OnEndDrag(eventData));
        }

        // A line for each active object that shows a text or an Image, indented by depth.
        public static string View()
        {
            var view = new StringBuilder();
            foreach (GameObject gameObject in SceneManager.Hierarchy().Where(gameObject => gameObject.activeInHierarchy))
            {
                TextMeshProUGUI text = gameObject.GetComponent<TextMeshProUGUI>();
                Image image = gameObject.GetComponent<Image>();
                if (text == null && image == null)
                {
                    continue;
                }
                for (Transform parent = gameObject.transform.parent; !(parent is null); parent = parent.parent)
                {
                    view.Append("  ");
                }
                view.Append($"{gameObject.name} {gameObject.transform.position}");
                view.Append(text != null ? $" \"{text.text}\"" : "").Append(image != null ? $" {image.color}" : "");
                view.AppendLine(gameObject.GetComponent<Button>()?.interactable == false ? " disabled" : "");
            }
            return view.ToString();
        }
    }
}
