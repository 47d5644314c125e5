/// <summary>Status of the company-account service's login reply (ark_status).</summary>
public enum ArkLoginStatus
{
    OK = 0,
    DataNone = 1,
    DataWrong = 2,
}

/// <summary>Status of the company-account service's register reply (ark_status).</summary>
public enum ArkRegisterStatus
{
    OK = 0,
    DataNone = 1,
    MemExisted = 3,
}
