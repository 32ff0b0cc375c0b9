/*
 * Opens a URL when clicked. It prefers the string read from the game configuration database under
 * the setting name m_sGameSettings. It falls back to the serialized _url when the setting name is
 * empty, when the database is not found, or when the value is null or empty.
 */
using UnityEngine;
using PRIDEREN.Data;

public class OpenExternalLink : MonoBehaviour
{
    [SerializeField]
    private string _url = null;

    [SerializeField]
    private string m_sGameSettings = null;

    public void OnClick()
    {
        Application.OpenURL(GetUrl());
    }

    private string GetUrl()
    {
        string url = null;
        if (!string.IsNullOrEmpty(m_sGameSettings))
        {
            IGameConfigurationDatabase gameConfigurations = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            if (gameConfigurations != null)
            {
                url = gameConfigurations.GetConfigurationValue<string>(m_sGameSettings);
            }
        }

        if (string.IsNullOrEmpty(url))
        {
            url = _url;
        }

        return url;
    }
}
