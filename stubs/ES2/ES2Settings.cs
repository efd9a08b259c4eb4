// Stand-in for Easy Save 2's ES2Settings (how a save is written).

public class ES2Settings
{
    public bool encrypt;
    public string encryptionPassword;
}
