// Stand-in for PUN classic's PhotonNetwork (Photon is not available here): one offline client that is the master.
using ExitGames.Client.Photon;
using UnityEngine;

public enum PhotonTargets
{
    All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer
}

public static class PhotonNetwork
{
    public const int localPlayerId = 1;
    static bool master = true;
    static RoomInfo[] roomList = new RoomInfo[0];

    public static bool connected { get; set; } = true;
    /// True while connected and the host has not made this client a non-master.
    public static bool isMasterClient { get { return connected && master; } set { master = value; } }
    public static Room room { get; private set; }
    public static bool inRoom { get { return room != null; } }

    /// Host side: the lobby server's list of rooms.
    public static void SetRoomList(params RoomInfo[] rooms)
    {
        roomList = rooms;
    }

    public static RoomInfo[] GetRoomList()
    {
        return roomList;
    }

    /// Host side: join a room (null leaves it).
    public static void SetRoom(Room joined)
    {
        room = joined;
        connected = true;
    }

    public static void Disconnect()
    {
        room = null;
        connected = false;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return Spawn(prefabName, position, rotation, localPlayerId, data);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return Spawn(prefabName, position, rotation, 0, data);
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerId, object[] data)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
        PhotonView view = go.GetComponent<PhotonView>();
        if (view.viewID == 0)
        {
            view.viewID = PhotonView.NewViewId();
        }
        view.ownerId = ownerId;
        view.instantiationData = data;
        return go;
    }
}
