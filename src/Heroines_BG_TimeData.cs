/*
 * Holds the G18 bonus fight's durations and delays as plain public fields with no logic. Unity
 * serialises these fields, so values set in the scene replace the defaults written here, and the
 * fight code reads them from this component.
 */
using UnityEngine;

/// <summary>
/// G18 bonus: the fight's timings in seconds, set in the scene.
/// </summary>
public class Heroines_BG_TimeData : MonoBehaviour
{
    public float TABLE_FADE_TIME = 0.5f;
    public float DARK_SCREEN_FADE_TIME = 0.5f;
    public float DARK_SCREEN_SHORT_FADE_TIME = 0.3f;
    public float SELECT_PLAYER_BTN_SHOW_DELAY_TIME = 0.5f;
    public float SELECT_PLAYER_BTN_SHOW_TIME = 1f;
    public float SELECT_PLAYER_BTN_TWN_POS_TIME = 0.5f;
    public float FIGHT_CUT_DELAY_TIME = 1f;
    public float ATK_BTN_WAIT_SCALE_SPEED = 0.5f;
    public float KING_TENSTION_ANIM_DELAY_TIME = 3f;
    public float ATTACK_BTN_CLICK_DEBUG_DELAY_TIME = 0.5f;
    public float ATTACK_BTN_FADE_OUT_TIME = 0.5f;
    public float ATTACK_BTN_OTHER_FADE_OUT_DELAY_TIME = 0.5f;
    public float ATTACK_BTN_SHOW_OTHER_TYPE_TIME = 1f;
    public float ATTACK_SOLDIERS_DELAY_TIME = 0.5f;
    public float ATTACK_SOLDIERS_SCORE_SHOW_TIME = 0.5f;
    public float ATTACK_BIG_TO_IDLE_TIME = 1f;
    public float SOLDIERS_GOT_HURT_TIME = 0.5f;
    public float ATTACK_OVER_TO_RESET_TIME = 1f;
    public float SOLDIERS_RESET_DELAY_TIME = 1f;
    public float SOLDIERS_RESET_FADE_IN_TIME = 0.5f;
    public float READY_TO_GET_REWARD_TIME = 1f;
    public float REWARD_TIME = 1f;
    public float RANKING_SHOW_TIME = 1f;
    public float BACK_TO_GAME_TIME = 2f;
}
