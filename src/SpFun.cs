/// <summary>
/// Small number helpers.
/// </summary>
public static class SpFun
{
    public static float fAbs(float fValue)
    {
        return fValue < 0f ? -fValue : fValue;
    }
}
