namespace dalverex.ark {
    /// <summary>The protocol of a server in GameSettings (its values are those of ConnectProtocol).</summary>
    public enum Protocols {
        HTTP = 0,
        HTTPs = 1,
    }

    /// <summary>The range of protocols ServerAgent accepts.</summary>
    public enum ConnectProtocol {
        HTTP = 0,
        HTTPS = 1,
    }
}
