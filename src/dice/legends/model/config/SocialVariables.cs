namespace com.telrania.dice.legends.model.config
{
    /// <summary>
    /// Keys of the "social" items for INetworkConfig.GetSocialVariable.
    /// </summary>
    public enum SocialVariables
    {
        FbAppUrl,
        OgBackendUrl
    }
}
