/// <summary>The success code of the old shop's replies.</summary>
public enum ResponeCode
{
    kResponeSucess = 0,
}
