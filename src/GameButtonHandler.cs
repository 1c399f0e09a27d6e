using UnityEngine;

/// <summary>
/// Holds the game's state and the wheels' speed, and saves the high score.
/// </summary>
public class GameButtonHandler : MonoBehaviour
{
    public static GameButtonHandler instance;

    public enum GameState
    {
        Playing,
        Dead,
        GameOver
    }

    public GameState gameState = GameState.Playing;
    // Degrees a wheel turns each frame.
    public float speed = 1f;

    void Start()
    {
        instance = this;
    }

    public void SetHighscore()
    {
        if (PlayerFunction.instance.score > PlayerPrefs.GetInt(Constants.HIGHSCORE))
        {
            PlayerPrefs.SetInt(Constants.HIGHSCORE, PlayerFunction.instance.score);
        }
    }

    // Called once for each new stage, so each stage turns its wheels faster.
    public void ChangeSpeedWheel()
    {
        speed += 0.5f;
    }
}
