// Stand-in for the UniAndroidPermission plugin's permission names (not that plugin).
public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE,
}
