using ValriZo;
using App.EntityLibrary;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using EntityLibrary;

namespace OceanTreasure
{
  public class PlayersInfoHint : MonoBehaviour
  {
    [SerializeField]
    private Text m_LVText;
    [SerializeField]
    private Text m_VIPLVText;
    [SerializeField]
    private Image m_GunTextImage;
    [SerializeField]
    private Image[] m_SkImage;
    [SerializeField]
    private Image[] m_SkLVText1;
    [SerializeField]
    private Image[] m_SkLVText2;
    [SerializeField]
    private GameObject[] m_VIPBg;
    [SerializeField]
    private Text m_PlayerName;
    /// <summary>
    /// -1 marks the main player's seat as not yet fetched; it is looked up once, on the first open.
    /// </summary>
    private int m_PlayerSelf = -1;
    private Coroutine m_DisableObjCoroutine;
    private SpritesBundle m_SpritesBundle = null;
    Sprite spriteI;
    Sprite spriteV;

    void Start()
    {
      LoadSpritesBundle();
    }

    /// <summary>
    /// The atlas is requested only while m_SpritesBundle is still null. Until the callback runs,
    /// spriteI and spriteV stay null, and SetRomeImage then hides every numeral image.
    /// </summary>
    void LoadSpritesBundle(bool setLV = false, int sk1ID = 0, int sk2ID = 0, int vipLV = 0)
    {
      if (m_SpritesBundle == null)
      {
        SourceManager.Instance.Load("games", "GUI01AtlasBundle", (UnityEngine.Object obj) =>
        {
          GameObject tempObj = obj as GameObject;
          m_SpritesBundle = tempObj.GetComponent<SpritesBundle>();
          spriteI = m_SpritesBundle.SpriteDic["UI_SkillTool_I"];
          spriteV = m_SpritesBundle.SpriteDic["UI_SkillTool_V"];
        });
      }
    }

    public void OnOpenPlayersInfoHint(int iSeatID)
    {
      if (m_PlayerSelf == -1)
      {
        m_PlayerSelf = ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();
      }

      // Stopping the pending CloseHint keeps a hide started by an earlier OnLeave from closing the
      // popup right after it is reopened.
      if (m_DisableObjCoroutine != null)
      {
        StopCoroutine(m_DisableObjCoroutine);
      }
      Init(iSeatID);
      gameObject.SetActive(true);
    }

    /// <summary>
    /// 玩家资讯显示初始化
    /// </summary>
    /// <param name="iSeatID">玩家座位</param>
    public void Init(int iSeatID)
    {
      Player playerData = ValriZo.GameClient.Instance.getGameSystem().getPlayer(iSeatID);
      int iVIPLV = playerData.vip_lv;
      m_VIPLVText.text = iVIPLV.ToString();
      m_PlayerName.text = playerData.name;
      SetVIPBg(iVIPLV);
    }

    private void SetRomeImage(int num, Image[] image)
    {
      if (num > 7 || num < 1)
      {
        App.Debug.LogError("Number not valid");
        return;
      }

      int[] romeNum = new int[3];

      switch (num)
      {
        case 1:
          romeNum[0] = 0;
          romeNum[1] = 0;
          romeNum[2] = 1;
          break;
        case 2:
          romeNum[0] = 0;
          romeNum[1] = 1;
          romeNum[2] = 1;
          break;
        case 3:
          romeNum[0] = 1;
          romeNum[1] = 1;
          romeNum[2] = 1;
          break;
        case 4:
          romeNum[0] = 0;
          romeNum[1] = 1;
          romeNum[2] = 5;
          break;
        case 5:
          romeNum[0] = 0;
          romeNum[1] = 0;
          romeNum[2] = 5;
          break;
        case 6:
          romeNum[0] = 0;
          romeNum[1] = 5;
          romeNum[2] = 1;
          break;
        case 7:
          romeNum[0] = 5;
          romeNum[1] = 1;
          romeNum[2] = 1;
          break;
      }

      for (int i = 0; i < image.Length; i++)
      {
        image[i].gameObject.SetActive(true);

        if (romeNum[i] == 1)
        {
          image[i].sprite = spriteI;
        }
        else if (romeNum[i] == 5)
        {
          image[i].sprite = spriteV;
        }
        else
        {
          image[i].gameObject.SetActive(false);
        }
        image[i].SetNativeSize();
      }

      // This runs after the sprites are assigned, so if the atlas has not finished loading, every
      // numeral is hidden rather than shown blank.
      if (spriteI == null || spriteV == null)
      {
        for (int i = 0; i < image.Length; i++)
        {
          image[i].gameObject.SetActive(false);
        }
      }
    }

    /// <summary>
    /// An itemID of 0 or below hides the slot. Otherwise the icon prefab named by the item template
    /// is loaded from the "share" bundle, and its Image sprite is copied into the slot.
    /// </summary>
    private void SetSprite(int itemID, int skillNum)
    {
      if (itemID <= 0)
      {
        m_SkImage[skillNum].gameObject.SetActive(false);
        return;
      }

      // The slot becomes visible before the asynchronous load finishes, so it shows its previous
      // sprite until the callback replaces it.
      m_SkImage[skillNum].gameObject.SetActive(true);
      string prefabName = TableManager.GetItemTemplate((uint)itemID).IconPrefab;

      SourceManager.Instance.Load("share", prefabName, (GameObject obj) =>
      {
        Image tempImage = obj.GetComponent<Image>();
        if (tempImage != null)
        {
          m_SkImage[skillNum].sprite = tempImage.sprite;
        }
        else
        {
          App.Debug.LogError("Get " + prefabName + "  image fail");
        }
      });
    }

    /// <summary>
    /// Tiers: 0 or below hides the level text and all three backgrounds, 1–3 uses the first
    /// background, 4–6 the second, and 7 or more the third. Exactly one background is active for
    /// any positive level.
    /// </summary>
    private void SetVIPBg(int vipLV)
    {
      m_VIPLVText.gameObject.SetActive(true);
      if (vipLV <= 0)
      {
        m_VIPLVText.gameObject.SetActive(false);
        m_VIPBg[0].SetActive(false);
        m_VIPBg[1].SetActive(false);
        m_VIPBg[2].SetActive(false);
      }
      else if (vipLV <= 3)//1~3
      {
        m_VIPBg[0].SetActive(true);
        m_VIPBg[1].SetActive(false);
        m_VIPBg[2].SetActive(false);
      }
      else if (vipLV <= 6)//4~6
      {
        m_VIPBg[0].SetActive(false);
        m_VIPBg[1].SetActive(true);
        m_VIPBg[2].SetActive(false);
      }
      else//7以上
      {
        m_VIPBg[0].SetActive(false);
        m_VIPBg[1].SetActive(false);
        m_VIPBg[2].SetActive(true);
      }
    }

    private void ChangeGunTextImage(int gunID)
    {
      // The gun-name atlas is keyed by the gun ID as a string. A missing key hides the image and
      // logs an error.
      SourceManager.Instance.Load("games", "GunName", (Object obj) =>
      {
        GameObject tempObj = obj as GameObject;
        SpritesBundle GunNameBundle = tempObj.GetComponent<SpritesBundle>();

        if (!GunNameBundle.SpriteDic.ContainsKey(gunID.ToString()))
        {
          m_GunTextImage.gameObject.SetActive(false);
          App.Debug.LogError("Player info: can't find gun name image");
          return;
        }

        m_GunTextImage.gameObject.SetActive(true);
        // The image is resized to the sprite's pixel rect, so each gun name keeps its own width
        // and height.
        Rect texture = GunNameBundle.SpriteDic[gunID.ToString()].rect;
        m_GunTextImage.sprite = GunNameBundle.SpriteDic[gunID.ToString()];
        m_GunTextImage.rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
      });
    }

    /// <summary>
    /// The coroutine handle is kept so OnOpenPlayersInfoHint can cancel the hide.
    /// </summary>
    private void OnLeave()
    {
      m_DisableObjCoroutine = StartCoroutine(CloseHint());
    }

    private IEnumerator CloseHint()
    {
      yield return new WaitForSeconds(1f);
      gameObject.SetActive(false);
    }
  }
}
