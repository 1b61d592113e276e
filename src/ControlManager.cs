using UnityEngine;

/// <summary>
/// One player's colour and controls: the stick axes and the jump and throw buttons that the scene
/// gives this player.
/// </summary>
public class ControlManager : MonoBehaviour {

    public string playerColor;
    public string horizontalAxis;
    public string verticalAxis;
    public KeyCode jumpButton;
    public KeyCode shootButton;

    public string GetColor() { return playerColor; }

    // Stick positions from -1 to 1, right and up positive.
    public float Horizontal() { return Input.GetAxis(horizontalAxis); }
    public float Vertical() { return Input.GetAxis(verticalAxis); }

    public KeyCode JumpButton() { return jumpButton; }
    public KeyCode ShootButton() { return shootButton; }
}
