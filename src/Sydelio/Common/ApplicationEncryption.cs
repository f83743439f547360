/*
 * Decrypts the ads config that ships hidden in Resources. No decoder is kept here: every text is
 * refused as a FormatException, which Ads.LoadConfigFromResouceFolder reports and treats as no
 * config.
 */
using System;

public static class ApplicationEncryption
{
    public static string DecryptString(string cipherText)
    {
        throw new FormatException("The hidden config is not decoded here.");
    }
}
