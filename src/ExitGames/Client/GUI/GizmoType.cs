namespace ExitGames.Client.GUI {
    /// <summary>
    /// Implicit values WireSphere 0 to Cube 3. The trailing comma is legal.
    /// </summary>
    public enum GizmoType {
        WireSphere,
        Sphere,
        WireCube,
        Cube,
    }
}
