/// <summary>
/// The main camera's script: it follows the whale on x (see ParentPositionOnly).
/// </summary>
public class CameraScript : ParentPositionOnly {}
