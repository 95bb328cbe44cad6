namespace Core.GDPR
{
    /// <summary>
    /// One version of the consent text: text keys, and the links shown under each body.
    /// </summary>
    public class GDPRData
    {
        public int version;
        public string titleKey;
        public GDPRBodyLink[] bodyLinks;
        public string revokeConsentIosKey;
        public string revokeConsentAndroidKey;
    }

    public class GDPRBodyLink
    {
        public string bodyKey;
        public string linkKey;
        public string link;
    }
}
