namespace dalverex.ark {
    /// <summary>Return codes of the account service's login steps.</summary>
    public enum ReturnCode {
        RET_SUCCESS = 0,
        RET_UNAUTHORIZED = 401,
    }

    /// <summary>Status codes of the game server's replies to ServerAgent.Send.</summary>
    public enum StatusCode {
        STAT_SUCCESS = 0,
        STAT_INVALIDTOKEN = 1,
        STAT_INVALIDVALUE = 2,
        STAT_ERRINVALID = 3,
    }

    /// <summary>The step of ServerAgent's login that failed.</summary>
    public enum LoginStep {
        STEP_GET_TOKEN,
        STEP_GET_ID,
        STEP_LOGIN_WITH_ID,
        STEP_GET_BOUND_INFO,
        STEP_GET_FB_GIFT,
        STEP_GET_FB_ACHIEVEMENT,
        STEP_ACCESS_GAMESERVER,
    }

    /// <summary>The social network an account is bound to.</summary>
    public enum SocialNetworks {
        NONE,
        FACEBOOK,
        TWITTER,
        DALVEREX,
        WECHAT,
    }
}
