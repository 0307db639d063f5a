using UnityEngine;

/// <summary>
/// The restaurant's on-screen UI.
/// </summary>
public class GameUI : Singleton<GameUI>
{
}
