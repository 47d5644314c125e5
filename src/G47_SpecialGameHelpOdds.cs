/*
 * On the first Update, puts the odds text for scene odds entry m_iOddsIndex into a label,
 * replacing the word Odds in its existing text.
 */
using UnityEngine;

public class G47_SpecialGameHelpOdds : MonoBehaviour {
    public int m_iOddsIndex;
    public UILabel m_OutLabel;
    private bool m_bIsInit = true;
    private void SetOddsInLabel()
    {
        GameSceneData _sceneData = GameData.Instance.sceneData;
        string _oddsData = _sceneData.getNormalOddsLabelAndContent(m_iOddsIndex);
        // Line breaks become " / " and each period is followed by a space.
        _oddsData = _oddsData.Replace("\n", " / ").Replace(".",". ");
        m_OutLabel.text = m_OutLabel.text.Replace("Odds", _oddsData);
    }
	// Update is called once per frame
	void Update () {
        if (m_bIsInit)
        {
            SetOddsInLabel();
            m_bIsInit = false;
        }
	}
}
