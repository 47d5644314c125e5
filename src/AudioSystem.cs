/// <summary>
/// The Dragon bonus game's 2D sounds (DragonGameSet, DragonGift, DragonDeath), by their index in the
/// scene AudioManager's SoundList; they are played as AudioManager.Instance.PlaySound((int)SOUND_2D.X).
/// </summary>
public static class AudioSystem
{
	public enum SOUND_2D
	{
		DRAGON_LOSE,
		DRAGON_LOSE1,
		GIFT_JUMP,
		GIFT_OPEN,
		MONEY_ADD,
		ROLE_ADD_HP1,
		UI_CLICK_01
	}
}
