using UnityEngine;
using UnityEngine.EventSystems;

// Every test starts on an empty scene with the host's default state.
public static class TestScene
{
    public static void Reset()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Input.ResetAll();
        Application.platform = RuntimePlatform.WindowsPlayer;
        (Screen.width, Screen.height) = (1280, 720);
        JLang.language = JLang.Language.English;
        LockOnMark.lockedOnActor = null;
        PhotonNetwork.SetRoom(null);
        PhotonNetwork.SetRoomList();
        PhotonNetwork.isMasterClient = true;
    }

    // The demo scene after its first frame (Start has run).
    public static DemoScene New(bool _hasUi = true)
    {
        Reset();
        var scene = new DemoScene(_hasUi);
        Engine.Step(0.02f);
        return scene;
    }

    // What the event system hands a drop handler when _dragged is dropped on it.
    public static PointerEventData Drop(Component _dragged)
    {
        return new PointerEventData { selectedObject = _dragged.gameObject };
    }
}
