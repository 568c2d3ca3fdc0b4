// Stand-in for PUN classic's GizmoType enum (Photon is not available here; src has GizmoTypeDrawer itself).
namespace ExitGames.Client.GUI
{
    public enum GizmoType
    {
        WireSphere, Sphere, WireCube, Cube
    }
}
