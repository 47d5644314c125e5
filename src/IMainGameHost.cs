using UnityEngine;

/// <summary>
/// What the input, feature and tournament code asks of a main game, whichever reel framework it
/// runs (MainGameHost(Plus), MainGameHostVer2, MainGameHostPlus_Grid).
/// </summary>
public interface IMainGameHost
{
    void spinWheelRequest();
    void stopWheelRequest();
    void stopWheelOnTime();
    void closePropsWindow();
    void showResultMsg(int[] iResultAry);
    void ShowSymbolByWheelIndex(int iWheelIndex, int iSymbolIndex);
    void HideSymbolByWheelIndex(int iWheelIndex, int iSymbolIndex);
    void OpenShareAwardPanel(NewAwardProcessData.ShareAwardArgs args);
    GameObject getMsgShowPanel();
    void SetMaxlineStatus();
    void ShowBuyCoinsMsg();
    void TutorialNext();
    bool IsFeverProccess();
    bool IsReadyToSpin();
    bool IsShowSpinResult();
}
