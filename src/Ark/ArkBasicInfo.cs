namespace Ark
{
    /// <summary>The device facts the Ark SDK reports.</summary>
    public class ArkBasicInfo
    {
        /// <summary>Where the device id comes from.</summary>
        public enum DeviceIdType
        {
            Generated = 0,
            Imei = 1,
        }
    }
}
