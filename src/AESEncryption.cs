/// <summary>
/// Decryption of the downloaded 3D models and texture bundles, which the service stores encrypted
/// (called with MathD.key_3D). The compass says so: this code base carries no decoder and no key
/// for the program's hidden resources. AESDecrypt decodes nothing and gives null, the answer every
/// caller already handles as "could not be decrypted" (SingleProductDownload and EvnorenDownload
/// skip loading the bundle and report the download as failed).
/// </summary>
public static class AESEncryption
{
    /// <summary>Decodes nothing (see the class comment): always null.</summary>
    public static byte[] AESDecrypt(byte[] encryptedData, string key)
    {
        return null;
    }
}
