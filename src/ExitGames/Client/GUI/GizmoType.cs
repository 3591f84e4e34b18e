namespace ExitGames.Client.GUI {
    /// <summary>
    /// Implicit values WireSphere 0 to Cube 3.
    /// </summary>
    public enum GizmoType {
        WireSphere,
        Sphere,
        WireCube,
        Cube,
    }
}
