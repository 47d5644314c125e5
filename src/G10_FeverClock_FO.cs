/*
 * Drives one result face shown in place of an unpicked clock. BeClick swaps the body to a fixed
 * sprite, starts the colour tween and shows the number, whose sprite ChangeShowNumber picks for
 * values 1 to 3. runNumberFadeOut restarts the number's alpha tween, and ChangeToLastFace restarts
 * the body's and the number's. Init runs once, from Awake or the manager, and records the default
 * sprite and colour that Reset restores.
 */
using UnityEngine;
using DG.Tweening;

public class G10_FeverClock_FO : G10_FeverBase {
    public GameObject ClockRoot; // 時鐘本體
    public GameObject ShowNumber; // 顯示的數字

    private Color defColor; // 預設顏色

    private UISprite rootSprite; // 時鐘本體圖
    private UISprite NumberSprite; // 數字本體

    private TweenAlpha rootAlpha; // 時鐘本體透明度
    private TweenAlpha NumberAlpha; // 數字淡出
    private TweenColor rootColor; // 時鐘本體變色

    private string defSpriteName; // 預設圖案
    private bool bInited = false; // 是否已初始化

    void Awake()
    {
        Init();
    }

    public void Init() {
        // bInited makes repeat calls from Awake and the manager do nothing, so the defaults are
        // captured only on the first run.
        if (true == bInited) return;

        bInited = true;
        if (rootSprite == null)
        {
            rootSprite = ClockRoot.transform.GetComponent<UISprite>();
            defColor = rootSprite.color;
            defSpriteName = rootSprite.spriteName;
        }

        if (NumberSprite == null)
        {
            NumberSprite = ShowNumber.transform.GetComponent<UISprite>();
        }

        rootAlpha = ClockRoot.transform.GetComponent<TweenAlpha>();
        NumberAlpha = ShowNumber.transform.GetComponent<TweenAlpha>();
        rootColor = ClockRoot.transform.GetComponent<TweenColor>();
    }

    public void ChangeToLastFace() {
        this.gameObject.SetActive(true);
        ClockRoot.SetActive(true);
        ShowNumber.SetActive(true);

        if (null != rootAlpha) {
            rootAlpha.enabled = false;
            rootAlpha.Reset();
            rootAlpha.enabled = true;
        }

        if (null != NumberAlpha)
        {
            NumberAlpha.enabled = false;
            NumberAlpha.Reset();
            NumberAlpha.enabled = true;
        }

    }

    public void runNumberFadeOut() {
        if (null != NumberAlpha)
        {
            // Disabling, resetting, then enabling makes a tween that already ran play again.
            NumberAlpha.enabled = false;
            NumberAlpha.Reset();
            NumberAlpha.enabled = true;
        }
    }

    public void Reset() {
        // rootSprite is set only by Init, so Reset before Init does nothing.
        if (rootSprite != null) {
            ClockRoot.GetComponent<UISprite>().alpha = 1f;
            ShowNumber.GetComponent<UISprite>().alpha = 1f;

            ClockRoot.SetActive(false);
            ShowNumber.SetActive(false);

            rootSprite.spriteName = defSpriteName;
            rootSprite.color = defColor;

            rootAlpha.Reset();
            NumberAlpha.Reset();
            rootColor.Reset();
        }
    }

    /// <summary>
    /// 这面时鐘被点到了，变色
    /// </summary>
    public void BeClick() {
        if (null != rootSprite)
        {
            this.gameObject.SetActive(true);
            ClockRoot.SetActive(true);
            rootSprite.spriteName = "G10_FVG_Symbol_002B";
            rootColor.enabled = true;
            ShowNumber.SetActive(true);
        }
        else {
            Debug.Log("A.R.S  ==  rootSprite is null:", Debug.PrintLevel.all);
        }
    }

    public void ChangeShowNumber(int iNumber) {
        // Values other than 1 to 3 log an error and leave the previous number sprite in place.
        switch (iNumber)
        {
            case 1:
                NumberSprite.spriteName = Number1SpName;
                break;

            case 2:
                NumberSprite.spriteName = Number2SpName;
                break;

            case 3:
                NumberSprite.spriteName = Number3SpName;
                break;

            default:
                Debug.LogError("A.R.S  ==  ChangeShowNumber UnKnow Number:[" + iNumber + "]");
                break;
        }
    }
}
