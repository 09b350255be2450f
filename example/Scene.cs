// Does Unity's part: builds the scene, then runs a frame a line of standard input.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    public static void Main(string[] args)
    {
        // root carries the TextChat. Its child window holds the Background and the ScrollRect, and
        // window's two children are list, which parents the messages, and field, the input.
        var root = new GameObject();
        var chat = root.AddComponent<TextChat>();
        var window = Child(root);
        chat.Background = window.AddComponent<Image>();
        window.AddComponent<ScrollRect>();
        var list = Child(window);
        chat.MessageParent = list.AddComponent<VerticalLayoutGroup>().transform;
        var field = Child(window);
        chat.InputMessage = field.AddComponent<InputField>();
        chat.Inputs = new[] { field };
        // The prefab sits outside list, so it is not among the texts printed below.
        chat.MessagePrefab = new GameObject().AddComponent<Text>().gameObject;
        var network = new GameObject().AddComponent<Network>();
        network.Host = "127.0.0.1";
        network.Port = ChatServer.Start();
        network.PlayerName = args.Length > 0 ? args[0] : "Player";
        EventSystem.current = new GameObject().AddComponent<EventSystem>();
        // Player and Network come before root in this array, so their Instance fields are set
        // before root's components receive Awake in the same frame.
        GameObject[] objects = { new GameObject().AddComponent<Player>().gameObject, network.gameObject, root };
        void Frame(string method) => Array.ForEach(objects, item => item.SendMessage(method));
        Frame("Awake");

        // Each input line is one frame. "<Return>" presses that key for the frame, "[Send]" calls
        // root's ButtonSend, an empty line deselects, and any other text is typed only while field
        // is selected.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.StartsWith("<"))
                Input.Pressed = Enum.Parse<KeyCode>(line.Trim('<', '>'));
            else if (line.StartsWith("["))
                root.SendMessage("Button" + line.Trim('[', ']'));
            else if (line == "")
                EventSystem.current.SetSelectedGameObject(null);
            else if (EventSystem.current.currentSelectedGameObject == field)
                chat.InputMessage.text += line;
            // Input.Pressed is cleared between the two Updates so a key counts once. The second
            // Update lets Network pick up the server's echo.
            Frame("Update");
            Input.Pressed = null;
            // The server answers by the next frame.
            Thread.Sleep(100);
            Frame("Update");

            Console.WriteLine($"{Player.Instance.CurrentState}: chat {window.activeSelf}, input {field.activeSelf} '{chat.InputMessage.text}'");
            foreach (var message in list.GetComponentsInChildren<Text>())
                Console.WriteLine("  " + message.text);
        }
    }

    static GameObject Child(GameObject parent)
    {
        var child = new GameObject();
        child.transform.SetParent(parent.transform);
        return child;
    }
}
