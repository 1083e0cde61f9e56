using UnityEngine;

/// <summary>
/// Holds the player's level on the object named "MainAppManager": 0 to 11 is a game in
/// GameDecider's case order, 12 a random one. The scene sets it.
/// </summary>
public class MainAppManager : MonoBehaviour {
    public int levelNumber;
}
