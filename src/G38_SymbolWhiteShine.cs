/*
 * Answers the reel's white-shine event with a new copy of m_shineSymbol, or with null and a log
 * message when none is assigned. It subscribes in Awake and unsubscribes in OnDisable.
 */
using UnityEngine;

public class G38_SymbolWhiteShine : MonoBehaviour
{
    public WheelNew m_WheelNew;
    public GameObject m_shineSymbol;

    void Awake()
    {
        m_WheelNew.ShineWhiteEffectEvent += new WheelNew.ShineWhiteEffect(ShineWhiteSymbolEffect);
    }

    GameObject ShineWhiteSymbolEffect()
    {
        if (m_shineSymbol != null)
        {
            // Each call makes a separate new clone instead of reusing one object.
            return (GameObject)Instantiate(m_shineSymbol);
        }
        else
        {
            Debug.Log("nothing(ShineWhiteSymbolEffect()) to return", Debug.PrintLevel.all);
            return null;
        }
    }

    void OnDisable()
    {
        m_WheelNew.ShineWhiteEffectEvent -= new WheelNew.ShineWhiteEffect(ShineWhiteSymbolEffect);
    }
}
