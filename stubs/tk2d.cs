// Stand-in for 2D Toolkit's tk2dButton and tk2dTextMesh (not served by any package registry): a
// tap sends the button's message to its target; a held button sends one message on press and one
// on release.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName = "", pressedMessageName = "", releasedMessageName = "";

    public void Click() => Send(messageName);
    public void Press() => Send(pressedMessageName);
    public void Release() => Send(releasedMessageName);

    void Send(string message)
    {
        if (gameObject.activeInHierarchy && targetObject && message != "") targetObject.SendMessage(message);
    }

    public override string ToString() => $"tk2dButton target={targetObject} click={messageName} press={pressedMessageName} release={releasedMessageName}";
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public override string ToString() => $"tk2dTextMesh \"{text}\"";
}
