using UnityEngine;

/// <summary>
/// G18 bonus: the figures of the fight (Heroines_BG_Player order), each with its animations named after it
/// ("PINK_IDLE", "KING_TENSION"...); the soldiers come, get hurt and leave by fading.
/// </summary>
public class Heroines_BG_PlayerManager : MonoBehaviour
{
    public GameObject[] m_players = new GameObject[0];

    /// <summary>Plays the animation of that name on the figure it is named after (PURPLR_ stands for PURPLE_).</summary>
    public void PlayPlayerAnim(string animID)
    {
        string figure = animID.Substring(0, animID.IndexOf('_'));
        Heroines_BG_Player player = figure == "PURPLR" ? Heroines_BG_Player.PURPLE
            : (Heroines_BG_Player)System.Enum.Parse(typeof(Heroines_BG_Player), figure);
        Anim(player).Play(animID);
    }

    public void StopPlayerAnim(Heroines_BG_Player player)
    {
        Anim(player).Stop();
    }

    /// <summary>Turns the figure to that angle; returns the angle.</summary>
    public float SetPlayerRotaion_Y(Heroines_BG_Player player, float angle)
    {
        m_players[(int)player].transform.localEulerAngles = new Vector3(0f, angle, 0f);
        return angle;
    }

    public void PlayNormalAtkAnim(Heroines_BG_Player player)
    {
        Anim(player).Play(player + "_ATK");
    }

    public void PlaySodiersAnim_GET_HURT(Heroines_BG_Player soldiers, float time)
    {
        Anim(soldiers).Play(soldiers + "_GET_HURT");
    }

    public void PlaySodiersAnim_ENTER_SCENE(Heroines_BG_Player soldiers, float time)
    {
        Fade(soldiers, time, 1f);
    }

    public void PlayOtherSodiersAnim_EXIT_SCENE(Heroines_BG_Player soldiers, float time)
    {
        Fade(soldiers, time, 0f);
    }

    private Animation Anim(Heroines_BG_Player player)
    {
        return m_players[(int)player].GetComponent<Animation>();
    }

    private void Fade(Heroines_BG_Player player, float time, float alpha)
    {
        TweenAlpha.Begin(m_players[(int)player], time, alpha);
    }
}
