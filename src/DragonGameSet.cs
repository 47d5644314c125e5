/*
 * Runs one round of the dragon card battle as a timed state machine. Delay stores a target state,
 * a wait and a start time, then parks the machine in DELAY. Update polls that state each frame and
 * calls switchState once the wait has passed. The child components (cards, card group, role
 * attacks, dragon attack, death animations) report back through callbacks wired in Awake, and
 * those callbacks move the machine on. clickCard sends the chosen index out through DragonMain,
 * and setFlightResult stores the returned card, score, life and damage values that the later
 * states apply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonGameSet : MonoBehaviour
{
	/// <summary>
	/// Only the life and enemyLife setters clamp to 0..LIFE_MAX; the other methods here change
	/// m_nLife and m_nEnemyLife directly, so those fields can drop below zero.
	/// </summary>
	public const int LIFE_MAX = 5;

	/// <summary>
	/// Cast to int, these values index m_roleAttList and pick role sprites, so roleCode must be set
	/// to a real role before init or any attack; NONE gives -1.
	/// </summary>
	public enum RoleCode{
		NONE = -1,
		ARCHER = 0,
		WARRIOR = 1,
		MAGICIAN = 2
	}

	public enum DragonGameState{
		NONE = -1,
		INIT = 0,
		SHOW_INFO,
		SHOW_INFO_END,
		CARD_ENTER,
		PLAYER_SELECT,
		ATTACK_ENEMY,        /*玩家卡牌结算攻击*/
		ATTACK_ENEMY_LATER,
		ATTACK_ENEMY_LATER2,
		ROLE_ADD_HP,
		ROLE_ADD_HP_LATER,
		ROLE_ADD_HP_LATER2,
		CARD_EXIT,
		ENEMY_ATTACK_ROLE,  /*小龙攻击玩家*/
		ENEMY_ATTACK_ROLE2,
		ENEMY_ATTACK_LATER,
		ENEMY_ATTACK_LATER2,
		ROLE_DEAD,           /*玩家死亡*/
		ENEMY_DEAD,          /*小龙死亡*/
		DELAY,
	}

	public enum ItemCode{
		NONE = -1,
		ADD_HP = 0,
		ATTACK = 1,
		ADD_MONEY = 2,
	}

	/// <summary>
	/// Integers received in setFlightResult are cast to this enum; getCardItemCode and
	/// getCardAttValue turn each value into a card kind and a damage amount.
	/// </summary>
	public enum CardValue{ADD_HP = 0, ATT_ONE = 1, ATT_TWO = 2, ATT_THREE = 3, GET_MONEY = 4}

	private int  m_nLife = -1;
	private int  m_nLife_next;
	private int  m_nEnemyLife = -1;
	private int  m_nEnemyLife_next;
	/// <summary>
	/// Damage the dragon deals to the player, subtracted in enemyAttLater.
	/// </summary>
	private int  m_nEnemyAttNum;
	/// <summary>
	/// Health restored to the player, added in the ROLE_ADD_HP state.
	/// </summary>
	private int  m_nRoleAddHpNum;
	private RoleCode m_nMainActor = RoleCode.NONE;
	/// <summary>
	/// Counts role attack animation callbacks in the current attack; cardFadeOutLater resets it to
	/// 0.
	/// </summary>
	private int m_attTime;

	public DragonCardGroup m_playCardGroup;
	public DragonPlayCard[] m_playCardList;
	public GameObject m_role;
	public NGUISpriteChange m_rolePic;
	public DragonRoleDeath m_role_death;
	public DragonRoleAddHp m_role_addHP;
	public List<DragonRoleAtt> m_roleAttList;
	public DragonAttack m_dragonAttack;
	public DragonReady m_dragonReady;
	public DragonDeath m_dragonDeath;
	public GameObject m_infoBoard;

	private int m_getScore;
	public DragonPlayLife m_life;
	/// <summary>
	/// Set by clickCard; setFlightResult reads this slot of the result arrays as the player's own
	/// card.
	/// </summary>
	private int m_clickIndex;
	private int m_attValue;
	private CardValue m_cardValue;
	private ItemCode m_floopCard;
	private float	 _fDelay;
	private float	 _fLastTime;
	private DragonGameState _currentState;
	private DragonGameState _nextState;

	public void setEnemyIife(int lifeNum)
	{
		m_nEnemyLife = lifeNum;
		m_life.updateDragonLife(false, 2);
	}

	/// <summary>
	/// All three attack values map to ATTACK; an integer outside the enum matches no case and stays
	/// NONE.
	/// </summary>
	public ItemCode getCardItemCode(CardValue card)
	{
		ItemCode code = ItemCode.NONE;

		switch(card)
		{
		case CardValue.ADD_HP:
			code = ItemCode.ADD_HP;
			break;
		case CardValue.ATT_ONE:
		case CardValue.ATT_TWO:
		case CardValue.ATT_THREE:
			code = ItemCode.ATTACK;
			break;
		case CardValue.GET_MONEY:
			code = ItemCode.ADD_MONEY;
			break;
		}

		return code;
	}

	/// <summary>
	/// Attack cards give damage 1 to 3; heal, money and unknown values give 0.
	/// </summary>
	public int getCardAttValue(CardValue card)
	{
		int attV = 0;
		switch(card)
		{
		case CardValue.ADD_HP:
		case CardValue.GET_MONEY:
			attV = 0;
			break;
		case CardValue.ATT_ONE:
			attV = 1;
			break;
		case CardValue.ATT_TWO:
			attV = 2;
			break;
		case CardValue.ATT_THREE:
			attV = 3;
			break;
		} 

		return attV;
	}

	public int getAttValue()
	{
		return m_attValue;
	}








	/// <summary>
	/// Indexes the arrays with m_clickIndex, so clickCard must run first; the loop reads five
	/// entries, so cardInfo, soreInfo and m_playCardList each need at least five. Example:
	/// m_clickIndex 2 with cardInfo[2] = 3 gives ATT_THREE, m_attValue 3 and ItemCode.ATTACK.
	/// </summary>
	public void setFlightResult(int[] cardInfo, int[] soreInfo, int life, int life_enemy, int add_hp, int enemy_att)
	{
		m_nEnemyAttNum = enemy_att;
		m_nRoleAddHpNum = add_hp;
		m_getScore = soreInfo[m_clickIndex];
		m_cardValue = (CardValue)cardInfo[m_clickIndex];
		m_attValue = getCardAttValue(m_cardValue);
		m_floopCard = getCardItemCode(m_cardValue);

		CardValue cardV;
		for(int i = 0; i < 5; i++)
		{
			cardV = (CardValue)cardInfo[i];
			m_playCardList[i].setScore(soreInfo[i]);
			m_playCardList[i].setCardValue(getCardItemCode(cardV), getCardAttValue(cardV));
		}

		// Only the chosen card flips now; delayOtherFlop reveals the rest after this card's flop
		// callback.
		m_playCardList[m_clickIndex].floorCard(true);

		// Heal and money cards score at once; attack cards score in roleAttackLater when the last
		// hit ends.
		if(m_floopCard != ItemCode.ATTACK){
			DragonMain.Instance._TotalWin.AddPoints(m_getScore);
		}
		if(m_floopCard == ItemCode.ADD_MONEY)
			StartCoroutine(playGetMoneySound());

		m_nLife_next = life;
		m_nEnemyLife_next = life_enemy;
	}

	IEnumerator playGetMoneySound(){
		yield return new WaitForSeconds(0.15f);
		AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.MONEY_ADD);
	}

	public int life{
		get{ return m_nLife; }
		set{
			if(value < 0)
				value = 0;
			else if(value > DragonGameSet.LIFE_MAX)
				value = DragonGameSet.LIFE_MAX;

			m_nLife = value;
		}
	}

	public int enemyLife{
		get{ return m_nEnemyLife; }
		set{
			if(value < 0)
				value = 0;
			else if(value > DragonGameSet.LIFE_MAX)
				value = DragonGameSet.LIFE_MAX;

			m_nEnemyLife = value;
		}
	}

	public RoleCode roleCode{
		get{return m_nMainActor;}
		set{m_nMainActor = value;}
	}

	/// <summary>
	/// Returns -1 while no role is set.
	/// </summary>
	public int roleCodeIndex{
		get{return (int)m_nMainActor;}
	}

	/// <summary>
	/// Hides every role attack object; cardFadeOutLater later shows only the one for the current
	/// role.
	/// </summary>
	public void Awake()
	{
		int i = 0;
		for(i = 0; i < m_playCardList.Length; i++)
		{
			m_playCardList[i].setGameSet(this);
			m_playCardList[i].index = i;
			m_playCardList[i].flopLaterAction = flopActionLater;
		}

		for(i = 0; i < m_roleAttList.Count; i++)
		{
			m_roleAttList[i].actionAttLater = roleAttackLater;
			m_roleAttList[i].gameObject.SetActive(false);
			m_roleAttList[i].setGameSet(this);
		}

		m_life.setGameSet(this);
		m_dragonAttack.actionAttackLater = enemyAttLater;
		m_playCardGroup.showLaterAction = showCardActionLater;
		m_dragonDeath.actionDeathLater = dragonDeadLater;
		m_role_death.actionDeathLater = roleDeadLater;
	}

	public void dragonDeadLater()
	{
		AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.DRAGON_LOSE1);
		DragonMain.Instance.flightWin();
	}

	public void roleDeadLater()
	{
		DragonMain.Instance.flightLose();
	}

	/// <summary>
	/// Runs after each role attack animation. A magician deals the full m_attValue in one callback.
	/// Other roles deal all the damage on the first callback and then only replay animations until
	/// m_attTime reaches m_attValue. Example: warrior with ATT_THREE: the first call deals 3 and
	/// plays attack 1, the second plays attack 2, and the third reaches 3 and finishes. With
	/// ATT_ONE the first call finishes.
	/// </summary>
	public void roleAttackLater()
	{
		int l_life = 0;
		if(m_nMainActor == RoleCode.MAGICIAN){
			m_nEnemyLife -= m_attValue;
			l_life = 2;
			m_life.updateDragonLife(true, l_life);

		}
		else if(m_attTime == 0){
			m_nEnemyLife -= m_attValue;
			l_life = 2 * m_attValue;
			m_life.updateDragonLife(true, l_life);
		}

		m_attTime++;

		// Points are added only once the sequence ends, and the dragon's death is checked at the
		// same time.
		if(m_nMainActor == RoleCode.MAGICIAN || m_attTime == m_attValue){
			DragonMain.Instance._TotalWin.AddPoints(m_getScore);

			if(m_nEnemyLife <= 0){
				m_role.SetActive(true);/*小龙死亡后，显示主角*/
				m_dragonDeath.gameObject.SetActive(true);
				m_dragonDeath.playDeath();
				// ENEMY_DEAD only hides the attack object; the round ends when m_dragonDeath calls
				// dragonDeadLater, which calls flightWin.
				Delay(0.02f, DragonGameState.ENEMY_DEAD);/*死亡状态暂时不播放音效，等死亡动画完成后，再播放*/
			}
			else{
				Delay(0.02f, DragonGameState.ATTACK_ENEMY_LATER);
			}
		}
		/*大刀旋风*/
		else if(m_attTime == 1){
			if(m_attValue == 2){
				m_roleAttList[(int)m_nMainActor].setRoleFrameRate(12);
				m_roleAttList[(int)m_nMainActor].setScoreDisplay(true);
				m_roleAttList[(int)m_nMainActor].playAttack(2, true);
			}
			else if(m_attValue == 3){
				m_roleAttList[(int)m_nMainActor].playAttack(1, false);
			}
		}
		/*大刀上劈*/
		else if(m_attTime == 2){
			m_roleAttList[(int)m_nMainActor].setRoleFrameRate(12);
			m_roleAttList[(int)m_nMainActor].setScoreDisplay(true);
			m_roleAttList[(int)m_nMainActor].playAttack(2, true);
		}
	}

	/*
	 *	卡牌展示后状态  switchState(DragonGameState.PLAYER_SELECT)
	 * */
	public void showCardActionLater()
	{
		switchState(DragonGameState.PLAYER_SELECT);
	}

	/*
	 * 小龙完成攻击玩家动作，更新玩家的生命后的逻辑后续
	 * */
	public void enemyAttLater()
	{
		// The subtraction is not clamped; the ENEMY_ATTACK_LATER state checks for m_nLife <= 0.
		m_nLife = m_nLife - m_nEnemyAttNum;
		m_life.updateSelfLife(true);
		Delay(0.2f, DragonGameState.ENEMY_ATTACK_LATER);
	}

	public void flopActionLater()
	{
		StartCoroutine(delayOtherFlop());
	}

	/// <summary>
	/// Waits 1.5 s, shows the unchosen cards darkened, and then after 2.5 s more enters CARD_EXIT,
	/// which fades out the card group.
	/// </summary>
	IEnumerator delayOtherFlop()
	{
		yield return new WaitForSeconds(1.5f);
		for(int i = 0; i < m_playCardList.Length; i++)
		{
			if(m_clickIndex != i)
			{
				m_playCardList[i].setBackDrakEnable(true);
				m_playCardList[i].floorCard(false);
			}
		}

		Delay(2.5f, DragonGameState.CARD_EXIT);
	}

	/*
	 *	卡牌渐隐后逻辑后续 
	 * */
	public void cardFadeOutLater()
	{
		if(m_floopCard == ItemCode.ATTACK){
			m_attTime = 0;
			
			// The score label starts visible only for a magician or a single hit; for multi-hit
			// attacks roleAttackLater turns it on for the final animation.
			if(m_nMainActor != RoleCode.MAGICIAN && m_attValue != 1){
				m_roleAttList[(int)m_nMainActor].setScoreDisplay(false);
			}else{
				m_roleAttList[(int)m_nMainActor].setScoreDisplay(true);
			}
			
			if(m_nMainActor != RoleCode.MAGICIAN){
				// Frame rate 12 for single hits; multi-hit attacks use 20 for role 0 (ARCHER) and
				// 14 otherwise.
				if(m_attValue == 1)
					m_roleAttList[(int)m_nMainActor].setRoleFrameRate(12);
				else if(m_nMainActor == 0)
					m_roleAttList[(int)m_nMainActor].setRoleFrameRate(20);
				else
					m_roleAttList[(int)m_nMainActor].setRoleFrameRate(14);
			}
			m_roleAttList[(int)m_nMainActor].gameObject.SetActive(true);
			m_roleAttList[(int)m_nMainActor].attackNum = m_getScore;
			if(m_nMainActor != RoleCode.MAGICIAN){
				switch(m_attValue){
				case 1:
					m_roleAttList[(int)m_nMainActor].playAttack(0, false);
					break;
				case 2:
				case 3:
					m_roleAttList[(int)m_nMainActor].playAttack(1, false);
					break;
				}
			}else{
				// A magician's animation index is the damage minus one, so ATT_THREE plays index
				// 2.
				m_roleAttList[(int)m_nMainActor].playAttack(m_attValue-1, false);
			}
			// ATTACK_ENEMY only hides the idle dragon and role; the flow then continues from
			// roleAttackLater, not from a timer.
			Delay(0.02f, DragonGameState.ATTACK_ENEMY);
		}
		else if(m_floopCard == ItemCode.ADD_HP)
		{
			m_role_addHP.particleInit();
			m_role_addHP.gameObject.SetActive(true);
			AudioManager.Instance.PlaySound((int)AudioSystem.SOUND_2D.ROLE_ADD_HP1);
			Delay(0.02f, DragonGameState.ROLE_ADD_HP);
		}
		else
		{
			Delay(1.5f, DragonGameState.ENEMY_ATTACK_ROLE);
		}
	}

	/// <summary>
	/// Rebuilds the visuals for m_nMainActor, so roleCode must be set first. A recovery skips the
	/// info board and enters CARD_ENTER after 1 s; a fresh start shows SHOW_INFO after 0.5 s.
	/// </summary>
	public void init(bool isRecovery)
	{
		_currentState = DragonGameState.INIT;

		m_dragonAttack.gameObject.SetActive(false);
		m_dragonReady.gameObject.SetActive(true);
		m_dragonAttack.setRole(m_nMainActor);

		m_role.SetActive(true);
		m_role.GetComponent<NGUISpriteChange>().ChangeSprite((int)m_nMainActor);
		m_role.GetComponent<UISprite>().MakePixelPerfect();
		m_rolePic.ChangeSprite((int)m_nMainActor);
		m_rolePic.gameObject.GetComponent<UISprite>().MakePixelPerfect();

		m_role_death.setRole(m_nMainActor);
		m_role_addHP.gameObject.SetActive(false);
		m_role_death.gameObject.SetActive(false);
		m_dragonDeath.gameObject.SetActive(false);
		m_life.updateDragonLife(false, 2);
		m_life.updateSelfLife(false);
		m_playCardGroup.gameObject.SetActive(false);

		if(isRecovery)
		{
			Delay(1.0f, DragonGameState.CARD_ENTER);
		}
		else
		{
			Delay(0.5f, DragonGameState.SHOW_INFO);
		}
	}

	/// <summary>
	/// States that call no Delay keep the machine in that state until a callback moves it on. A
	/// normal cycle runs CARD_ENTER, PLAYER_SELECT, CARD_EXIT, then an attack, heal or money
	/// branch, ENEMY_ATTACK_ROLE, ENEMY_ATTACK_LATER and back to CARD_ENTER, until one side dies.
	/// </summary>
	private void switchState(DragonGameState state)
	{
		_currentState = state;

		switch(_currentState)
		{
		case DragonGameState.SHOW_INFO:
			m_infoBoard.SetActive(true);
			m_dragonReady.setDisplayParticle(false);
			Delay(2.0f, DragonGameState.SHOW_INFO_END);
			break;
		case DragonGameState.SHOW_INFO_END:
			m_infoBoard.SetActive(false);
			m_dragonReady.setDisplayParticle(true);
			Delay(0.5f, DragonGameState.CARD_ENTER);
			break;
		case DragonGameState.CARD_ENTER:
			cardInit();
			m_playCardGroup.gameObject.SetActive(true);
			m_playCardGroup.showCard();
			break;
		case DragonGameState.PLAYER_SELECT:
			foreach(DragonPlayCard cardItem in m_playCardList)
			{
				cardItem.setClickEnable(true);
			}
			break;
		case DragonGameState.ROLE_ADD_HP:
			// The heal is not clamped to LIFE_MAX.
			m_nLife = m_nLife + m_nRoleAddHpNum;
			m_life.updateSelfLife(true);
			Delay(1.0f, DragonGameState.ROLE_ADD_HP_LATER);
			break;
		case DragonGameState.ROLE_ADD_HP_LATER:
			Delay(0.02f, DragonGameState.ROLE_ADD_HP_LATER2);
			break;
		case DragonGameState.ROLE_ADD_HP_LATER2:
			Delay(1.5f, DragonGameState.ENEMY_ATTACK_ROLE);
			break;
		case DragonGameState.CARD_EXIT:
			m_playCardGroup.fadeOut();
			break;
		/*男玩家大刀攻击*/
		case DragonGameState.ATTACK_ENEMY:
			m_dragonReady.gameObject.SetActive(false);
			m_role.SetActive(false);
			break;
		case DragonGameState.ATTACK_ENEMY_LATER:
			m_dragonReady.gameObject.SetActive(true);
			m_role.SetActive(true);
			Delay(0.02f, DragonGameState.ATTACK_ENEMY_LATER2);
			break;
		case DragonGameState.ATTACK_ENEMY_LATER2:
			m_roleAttList[(int)m_nMainActor].gameObject.SetActive(false);
			Delay(1.0f, DragonGameState.ENEMY_ATTACK_ROLE);
			break;
		case DragonGameState.ENEMY_DEAD:
			m_roleAttList[(int)m_nMainActor].gameObject.SetActive(false);
			break;

		/*小龙攻击主角*/
		case DragonGameState.ENEMY_ATTACK_ROLE:
			m_dragonAttack.particleInit();
			m_dragonAttack.gameObject.SetActive(true);
			m_dragonAttack.playAttack();
			Delay(0.02f, DragonGameState.ENEMY_ATTACK_ROLE2);
			break;
		case DragonGameState.ENEMY_ATTACK_ROLE2:
			m_dragonReady.gameObject.SetActive(false);
			m_role.SetActive(false);
			break;
		case DragonGameState.ENEMY_ATTACK_LATER:
			// On death m_role stays hidden from ENEMY_ATTACK_ROLE2, and ROLE_DEAD plays the role's
			// death animation in its place.
			if(m_nLife <= 0){
				m_dragonReady.gameObject.SetActive(true);
				Delay(0.02f, DragonGameState.ROLE_DEAD);
			}else{
				m_dragonReady.gameObject.SetActive(true);
				m_role.SetActive(true);
				Delay(0.02f, DragonGameState.ENEMY_ATTACK_LATER2);
			}
			break;
		case DragonGameState.ENEMY_ATTACK_LATER2:
			m_dragonAttack.gameObject.SetActive(false);
			Delay(1.5f, DragonGameState.CARD_ENTER);
			break;
		case DragonGameState.ROLE_DEAD:
			m_dragonAttack.gameObject.SetActive(false);
			m_role_death.gameObject.SetActive(true);
			m_role_death.playDeath();
			break;
		}
	}

	void cardInit()
	{
		foreach(DragonPlayCard cardItem in m_playCardList)
		{
			cardItem.init();
		}
	}

	/// <summary>
	/// Overwrites any pending transition, so only the latest call counts. Example: Delay(2.5f,
	/// CARD_EXIT) at Time.time 10 switches on the first Update with Time.time at or above 12.5.
	/// </summary>
	private void Delay(float fTime, DragonGameState nNextState)
	{
		_nextState = nNextState;
		_fDelay = fTime;
		_fLastTime = Time.time;
		_currentState = DragonGameState.DELAY;
	}

	/// <summary>
	/// The clicked card keeps its click enabled; only the other cards are disabled.
	/// </summary>
	public void clickCard(int index)
	{
		m_clickIndex = index;
		for(int i = 0; i < m_playCardList.Length; i++)
		{
			if(index != i)
				m_playCardList[i].setClickEnable(false);
		}

		DragonMain.Instance.sendData(m_clickIndex);
	}


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// Only the DELAY state does anything here; every other state waits for an external
		// callback.
		switch(_currentState)
		{
		case DragonGameState.DELAY:
			if(Time.time - _fLastTime >= _fDelay){
				switchState(_nextState);
			}
			break;
		}
	}
}
