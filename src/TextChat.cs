/*
 * Runs the in-game text chat panel. Update reads keys each frame to open or close chat, switching
 * the player between Movement and UI states, and sends the typed text through Network. ToggleOn
 * and ToggleOff show or hide the inputs and background. SelectInput gives the field keyboard
 * focus. AddMessage builds a line from a prefab, then FixLayout rebuilds the layout and scrolls to
 * the bottom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextChat : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last TextChat to wake is the one other code reaches.
    /// </summary>
    public static TextChat Instance;

    [Header("References")]
    public Image Background;
    public Transform MessageParent;
    public InputField InputMessage;
    public GameObject[] Inputs;

    [Header("Assets")]
    public GameObject MessagePrefab;


    // Private
    bool Chatting = false;

    void Awake()
    {
        Instance = this;

        ToggleOff();
    }

    // Update is called once per frame
    void Update()
    {
        // True only while the input field holds the EventSystem selection, so Return sends only
        // when the field is focused.
        bool isTyping = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == InputMessage.gameObject;

        // Send
        if (Chatting && isTyping)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                ButtonSend();
                return; //return to avoid flow closing chat too early in frame
            }
        }

        // Exit
        if ((Chatting && !isTyping) || Player.Instance.CurrentState == Player.State.Movement)
        {
            // Opening needs the player in Movement state; closing happens when chat is open but
            // the field has lost focus. Y, Return or KeypadEnter flips Chatting.
            if (Input.GetKeyDown(KeyCode.Y) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                Chatting = !Chatting;

                if (Chatting)
                {
                    Player.Instance.SwitchState(Player.State.UI);
                    ToggleOn();
                }
                else
                {
                    Player.Instance.SwitchState(Player.State.Movement);
                    ToggleOff();
                }
            }
        }
    }

    public bool ToggleShowUI(bool toggle)
    {
        // Returns the first child's previous active state so a caller can restore it later.
        bool prev = transform.GetChild(0).gameObject.activeSelf;

        transform.GetChild(0).gameObject.SetActive(toggle);

        return prev;
    }
    /// <summary>
    /// Unlike ButtonClose, this also deactivates the first child, which ToggleOn reactivates.
    /// </summary>
    public void ButtonHide()
    {
        Chatting = false;
        Player.Instance.SwitchState(Player.State.Movement);
        ToggleOff();
        ToggleShowUI(false);
    }
    public void ButtonClose()
    {
        Chatting = false;
        Player.Instance.SwitchState(Player.State.Movement);

        ToggleOff();
    }
    public void ButtonSend()
    {
        Network.Instance.SendChatMessage(InputMessage.text);

        //and close
        InputMessage.text = "";
        ButtonClose();
    }










    public void ToggleOn()
    {
        //OnOff
        transform.GetChild(0).gameObject.SetActive(true);
        foreach (var item in Inputs)
        {
            item.SetActive(true);
        }

        //Select
        Background.enabled = true;
        StartCoroutine(SelectInput());
    }
    /// <summary>
    /// Clears the selection, selects the field at end of frame, then selects it again 0.05 seconds
    /// later, so focus lands after the inputs activated this frame are set up.
    /// </summary>
    IEnumerator SelectInput()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);

        yield return new WaitForEndOfFrame();

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(InputMessage.gameObject);

        yield return new WaitForSeconds(.05f);

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(InputMessage.gameObject);
    }
  
    public void ToggleOff()
    {
        //OnOff
        foreach (var item in Inputs)
        {
            item.SetActive(false);
        }

        //Select
        Background.enabled = false;
    }

    public void AddMessage(string name, string message)
    {
        GameObject newMessage = Instantiate(MessagePrefab, MessageParent);

        // The first Text in the prefab gets the name with tags coloured, e.g. "[vip]Name" becomes
        // "[<color='#FFA2F9'>vip</color>]Name".
        newMessage.GetComponentsInChildren<Text>()[0].text = name.Replace("[dev]", "[<color='#CED33F'>dev</color>]").Replace("[vip]", "[<color='#FFA2F9'>vip</color>]");

        // Checks the raw name, so tagged senders' messages are bold.
        if(name.Contains("[dev]") || name.Contains("[vip]"))
            message = "<b>" + message + "</b>";

        // Final text reads "name - message".
        newMessage.GetComponentsInChildren<Text>()[0].text = newMessage.GetComponentsInChildren<Text>()[0].text + " - " + message;
        
        // StartCoroutine needs an active object, so layout is fixed only while the panel is
        // active.
        if (gameObject.activeInHierarchy)
            FixLayout(0);
    }

    public void FixLayout(float delay)
    {
        StartCoroutine(Co_Layout(delay));
    }
    IEnumerator Co_Layout(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Disabling and re-enabling the VerticalLayoutGroup across a frame forces it to rebuild
        // around the new message.
        MessageParent.GetComponent<VerticalLayoutGroup>().enabled = false;
        yield return new WaitForEndOfFrame();
        MessageParent.GetComponent<VerticalLayoutGroup>().enabled = true;

        StartCoroutine(ForceScrollDown());
    }
    IEnumerator ForceScrollDown()
    {
        yield return new WaitForEndOfFrame();

        Canvas.ForceUpdateCanvases();
        // 0 is the bottom of the scroll range; updating canvases first lets the content size
        // include the new message.
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 0f;
        Canvas.ForceUpdateCanvases();
    }
}
