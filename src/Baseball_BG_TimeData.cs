using UnityEngine;

/// <summary>
/// G16 bonus: the round's timings in seconds, set in the scene.
/// </summary>
public class Baseball_BG_TimeData : MonoBehaviour
{
    public float PITCHER_READY_TO_THROW_BALL_TIME = 0.5f;
    public float BALL_TO_HITTER_TIME = 0.5f;
    public float PITCHER_THROW_BALL_TIME = 0.5f;
    public float HIT_TO_FLY_TIME = 0.5f;
    public float BALL_FLY_TIME = 1f;
    public float FIELDER_RUN_CATCH_TIME = 1f;
    public float ROUND_RESULT_TIME = 1f;
    public float ROUND_RESULT_HR_TIME = 2f;
    public float HOME_RUN_CUT_TIME = 2f;
    public float LAST_ROUND_RESET_TIME = 1f;
    public float BACK_TO_GAME_TIME = 2f;
}
