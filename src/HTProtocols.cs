/// <summary>The protocol of the company-account service.</summary>
public enum HTProtocols
{
    HTTP,
    HTTPS,
}
