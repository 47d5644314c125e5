/*
 * Holds the G18 fever round's durations and delays as plain public fields with no logic. Values
 * set in the scene replace the defaults written here.
 */
using UnityEngine;

/// <summary>
/// G18 fever: the round's timings in seconds, set in the scene.
/// </summary>
public class Heroines_MG_TimeData : MonoBehaviour
{
    public float ENTER_FEVER_GAME_DELAY_TIME = 1f;
    public float ITEM_TABLE_DARK_SCREEN_FADE_TIME = 0.3f;
    public float ITEM_TABLE_FADE_IN_TIME = 0.5f;
    public float ITEM_TABLE_FADE_OUT_TIME = 0.5f;
    public float WAIT_DATA_ITEM_CLICK_DELAY_TIME = 1f;
    public float CLICK_ITEM_LIGHT_EFFECT_DELAY_TIME = 0.5f;
    public float INFOR_EFFECT_TIME = 0.5f;
    public float INFOR_ROTATION_EFFECT_TIME = 1.5f;
    public float SPIN_TIME = 1f;
    public float STOP_SPIN_TIME = 1f;
    public float NO_BINGO_TIME = 0.5f;
    public float SHOW_LINE_TIME = 2f;
    public float FEVER_ENTER_AGAIN_SHOW_TIME = 2f;
    public float LIGHT_TO_SCORE_TIME = 1f;
    public float SCORE_X_N_TIME = 1.5f;
}
