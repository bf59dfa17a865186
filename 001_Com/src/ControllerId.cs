/// <summary>
/// Four controller name constants; each string equals its constant's name.
/// </summary>
public static class ControllerId {
    
    public const string Controller1 = "Controller1";
    public const string Controller2 = "Controller2";
    public const string Controller3 = "Controller3";
    public const string Controller4 = "Controller4";
}
