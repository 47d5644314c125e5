/// <summary>Props (free spins) the player holds of one kind.</summary>
public class PropsData
{
    public PropsInfo.PropsType iType = PropsInfo.PropsType.Default;
    public int iAmonut;
}
