/// <summary>
/// Kinds of mail. Gift is 0 and Notice is 1, so a default MailType is Gift.
/// </summary>
public enum MailType
{
    Gift = 0,
    Notice = 1
}
