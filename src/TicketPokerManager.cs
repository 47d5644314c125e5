/*
 * Draws one playing card from a number (1 to 13) and a suit code (1 to 4) and runs its flip
 * effects. CardSpriteChange switches between the 1 to 10 layout and the J/Q/K face layout and
 * picks red or black rank sprites. Update watches the card's y rotation and hides the back cover
 * once it turns to 91 degrees or less. ShakeDeskEffect shakes the camera, starts the smoke and
 * plays a sound. PokerReset re-covers the card and turns it back to 180 degrees so the next turn
 * can reveal it again.
 */
using UnityEngine;

public class TicketPokerManager : MonoBehaviour {

    public GameObject m_SmokeParticleObj;             //牌翻轉到背面做動畫時會放的煙霧
    public GameObject m_CardCoverObj;                 //牌面背面的圖層（為了隱藏那張牌是什麼）
    public GameObject m_CardBaseObj;                  //牌面正面的圖層

    public NGUISpriteChange m_CardNumberBlack;        //黑色牌的數字SPRITE
    public NGUISpriteChange m_CardNumberRed;          //紅色牌的數字SPRITE

    public NGUISpriteChange m_CardSuitLittle;         //1～10小牌面上的花色SPRITE
    public NGUISpriteChange m_CardSuitBig;            //1～10大牌面上的花色SPRITE

    public NGUISpriteChange m_JQKSpades;              //JQK的黑桃牌面SPRITE
    public NGUISpriteChange m_JQKHearts;              //JQK的紅心牌面SPRITE
    public NGUISpriteChange m_JQKDiamonds;            //JQK的方塊牌面SPRITE
    public NGUISpriteChange m_JQKClubs;               //JQK的梅花牌面SPRITE

    public GameObject m_JQKParentObj;                 //JQK在階層架構中，所依附的父物件
    public GameObject m_OneToTenParentObj;            //「1～10」在階層架構中，所依附的父物件

    public GameObject m_CameraObj;                    //主攝影機物件
    public Vector3 m_ShakeScale = new Vector3();      //搖動場景的相關參數

    /// <summary>
    /// True while the cover still has to be removed; Start and PokerReset set it, and Update clears
    /// it after one reveal.
    /// </summary>
    bool m_bIsTurnOverAnim;                           //牌否翻面完成，所使用變數

    public AudioManager _AudioManager;	//音效管理器

    /// <summary>
    /// Every rank, suit and face sprite starts hidden, so the card shows nothing until
    /// CardSpriteChange is called.
    /// </summary>
    void Awake()
    {
        m_JQKParentObj.SetActive(true);  //假如預設是關閉的，則Awake沒法執行一些東西
        DisableAllSymbol();
	}

    // Use this for initialization
    void Start () {

        //後面的程式覺得是有開的
        m_bIsTurnOverAnim = true;
        m_CardCoverObj.SetActive(true);
        m_CardBaseObj.SetActive(true);

        m_OneToTenParentObj.SetActive(true);  //假如預設是關閉的，則Awake沒法執行一些東西

        //避免沒有被設
         if (m_SmokeParticleObj != null)
         {
             m_SmokeParticleObj.SetActive(false);
         }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // eulerAngles.y runs from 0 to 360, so a card reset to 180 passes this test only after it
        // rotates down to 91 or below; the flag makes the cover hide happen once per reset.
        if (this.transform.eulerAngles.y <= 91 && m_bIsTurnOverAnim== true)
        {
            PokerReversalFinish();
            m_bIsTurnOverAnim = false;
        }
        
	}

    //依造牌的數字及花色，來改變牌的種類，假如是JQK，則圖騰的圖案還要改變
    public void CardSpriteChange(int iNumber, int iColor)
    {
        // Codes 1 and 4 (spades and clubs in the face switch below) use the black rank sprite, and
        // 2 and 3 (hearts and diamonds) use the red one; any other code leaves both rank sprites
        // as they were.
        if (iColor == 1 || iColor == 4)  //黑色的
        {
            m_CardNumberBlack.gameObject.SetActive(true);
            // Rank sprites are indexed from 0, so rank 1 uses index 0 and rank 13 uses index 12.
            m_CardNumberBlack.ChangeSprite(iNumber - 1);////sprite index

            m_CardNumberBlack.gameObject.GetComponent<UISprite>().MakePixelPerfect();  //調整寬高到圖片大小

            m_CardNumberRed.gameObject.SetActive(false);
        }

        if (iColor == 2 || iColor == 3)  //紅色的
        {
            m_CardNumberRed.gameObject.SetActive(true);
            m_CardNumberRed.ChangeSprite(iNumber - 1);////sprite index

            m_CardNumberRed.gameObject.GetComponent<UISprite>().MakePixelPerfect();  //調整寬高到圖片大小

            m_CardNumberBlack.gameObject.SetActive(false);
        }

        if (iNumber >= 1 && iNumber <= 10)
        {
            m_OneToTenParentObj.SetActive(true);  //開啟1～10牌面層

            m_CardSuitLittle.gameObject.SetActive(true);
            m_CardSuitBig.gameObject.SetActive(true);

            // Suit sprites are indexed by suit code minus 1.
            m_CardSuitLittle.ChangeSprite(iColor - 1);
            m_CardSuitBig.ChangeSprite(iColor - 1);

            m_JQKParentObj.SetActive(false);  //關閉JQK層
        }

        // Example: iNumber 12 with iColor 3 shows red rank index 11, small suit index 2 and only
        // the diamonds face at index 1 (J=0, Q=1, K=2); the big suit is hidden.
        if (iNumber >= 11 && iNumber <= 13)
        {
            m_OneToTenParentObj.SetActive(true);  //為了要顯示左上的小圖，所以須要開這層
            m_CardSuitLittle.gameObject.SetActive(true);
            m_CardSuitLittle.ChangeSprite(iColor - 1);
            
            m_CardSuitBig.gameObject.SetActive(false);


            m_JQKParentObj.SetActive(true);  //開啟JQK層
            // All four faces are hidden first so a face left from an earlier card cannot stay
            // beside the new one.
            m_JQKSpades.gameObject.SetActive(false);
            m_JQKHearts.gameObject.SetActive(false);
            m_JQKDiamonds.gameObject.SetActive(false);
            m_JQKClubs.gameObject.SetActive(false);
            switch (iColor)
            {
                case 1:
                    {
                        m_JQKSpades.gameObject.SetActive(true);
                        m_JQKSpades.ChangeSprite(iNumber - 11);
                        m_JQKSpades.gameObject.GetComponent<UISprite>().MakePixelPerfect();
                        break;
                    }
                case 2:
                    {
                        m_JQKHearts.gameObject.SetActive(true);
                        m_JQKHearts.ChangeSprite(iNumber - 11);
                        m_JQKHearts.gameObject.GetComponent<UISprite>().MakePixelPerfect();
                        break;
                    }
                case 3:
                    {
                        m_JQKDiamonds.gameObject.SetActive(true);
                        m_JQKDiamonds.ChangeSprite(iNumber - 11);
                        m_JQKDiamonds.gameObject.GetComponent<UISprite>().MakePixelPerfect();
                        break;
                    }
                case 4:
                    {
                        m_JQKClubs.gameObject.SetActive(true);
                        m_JQKClubs.ChangeSprite(iNumber - 11);
                        m_JQKClubs.gameObject.GetComponent<UISprite>().MakePixelPerfect();
                        break;
                    }
            }
        }
    }

    //將內部所有牌上的牌面圖騰都關閉
    void DisableAllSymbol()
    {
        m_CardNumberBlack.gameObject.SetActive(false);
        m_CardNumberRed.gameObject.SetActive(false);
        m_CardSuitLittle.gameObject.SetActive(false);
        m_CardSuitBig.gameObject.SetActive(false);
        m_JQKSpades.gameObject.SetActive(false);
        m_JQKHearts.gameObject.SetActive(false);
        m_JQKDiamonds.gameObject.SetActive(false);
        m_JQKClubs.gameObject.SetActive(false);
    }

    //牌翻轉到背面時，所需要的處理
    public void PokerReversalFinish()
    {
        if (m_CardCoverObj != null)
        {
            m_CardCoverObj.SetActive(false);
        }
    }

    //當牌翻轉時，會做搖動場景，以及播放煙霧的動畫
    public void ShakeDeskEffect()
    {

        //避免沒有被設
        if (m_CameraObj == null)
        {
            // Falls back to the first camera found in the scene when none was assigned, and keeps
            // it for later calls.
            m_CameraObj = GameObject.FindObjectOfType<Camera>().gameObject;
        }

        // Shakes the camera by m_ShakeScale for 0.5 seconds through iTween.
        iTween.ShakePosition(m_CameraObj, iTween.Hash("amount", m_ShakeScale, "time", .5f));
        // Like Start and PokerReset, a missing smoke object is skipped.
        if (m_SmokeParticleObj != null)
        {
            m_SmokeParticleObj.SetActive(true);
        }

        //通知AudioManager播放水平搖晃的音效
        _AudioManager.PlaySound(4);
    }

    //當回到Bet階段時，牌被遮上，將所有狀態所回到一開始的斷記
    public void PokerReset()
    {
        DisableAllSymbol();
        m_CardCoverObj.SetActive(true);

        if (m_SmokeParticleObj != null)
        {
            m_SmokeParticleObj.SetActive(false);
        }

        m_bIsTurnOverAnim = true;

        // A y rotation of 180 puts the card above the 91-degree threshold Update checks, so the
        // cover stays on until the card is turned again.
        this.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

    }
}
