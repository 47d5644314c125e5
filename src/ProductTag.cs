/// <summary>The badge a store product shows (the server's tag, by name).</summary>
public enum ProductTag
{
    NONE,
    BEST,
    NEW,
}
