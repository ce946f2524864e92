namespace Mobile.Infrastructure.Partner
{
    /// <summary>
    /// Reads the partner parameters of a deep link the app was opened with.
    /// </summary>
    public interface IMiriNexDeepLinkIBParametersDetector
    {
        void SaveIBParametersFromDeepLinkIfExist(string deepLink);

        /// <summary>
        /// The partner nickname of the last deep link, if it had one.
        /// </summary>
        bool TryGetNickname(out string nickname);
    }
}
