using UnityEngine;

/// <summary>
/// G16 bonus: the ball of the round: thrown from the pitcher to the batter, then hit in the chosen direction (a fly
/// ball rises and spins) until the fielder has it.
/// </summary>
public class Baseball_BG_PlayerManager : MonoBehaviour
{
    public Baseball_BG_Ball m_ball;
    public Vector3 m_pitcherPos = new Vector3(0f, 150f, 0f);
    public Vector3 m_hitterPos = new Vector3(0f, -200f, 0f);
    public float m_flyDistance = 600f;

    private Baseball_BG_FlyDirection m_direction;

    void Start()
    {
        BaseballBonusGame.Instance.FlyDirectionButtonClick += OnFlyDirection;
        BaseballBonusGame.Instance.StateChanged += OnStateChanged;
    }


    private void OnFlyDirection(object sender, Baseball_BG_FlyDirectionButtonClickArgs args)
    {
        m_direction = args.Direction;
    }

    private void OnStateChanged(object sender, Baseball_BG_StateChangeArgs args)
    {
        Baseball_BG_TimeData time = BaseballBonusGame.Instance._timeData;
        switch (args.NowState)
        {
            case BaseballBonusGame.GameState.PITCHER_THROW_BALL:
                m_ball.Reset(Baseball_BG_Ball.ResetType.ALL);
                m_ball.SetPos(m_pitcherPos);
                m_ball.PlayTweenPosition(m_pitcherPos.x, m_pitcherPos.y, m_hitterPos.x, m_hitterPos.y,
                    time.PITCHER_READY_TO_THROW_BALL_TIME + time.BALL_TO_HITTER_TIME + time.PITCHER_THROW_BALL_TIME);
                break;
            case BaseballBonusGame.GameState.HITTER_HIT_THE_BALL:
                // The five directions fan out from -60 to 60 degrees.
                float angle = Mathf.Deg2Rad * (-60f + 30f * (int)m_direction);
                m_ball.PlayTweenPosition(m_hitterPos.x, m_hitterPos.y, m_hitterPos.x + Mathf.Sin(angle) * m_flyDistance,
                    m_hitterPos.y + Mathf.Cos(angle) * m_flyDistance, time.HIT_TO_FLY_TIME + time.BALL_FLY_TIME);
                break;
            case BaseballBonusGame.GameState.BALL_FLY:
                m_ball.PlayTweenScale(1f, 1f, 0.5f, 0.5f, time.BALL_FLY_TIME);
                m_ball.PlayTweenRotationZ(0f, 360f, UITweener.Style.Loop, 0.5f);
                break;
        }
    }
}
