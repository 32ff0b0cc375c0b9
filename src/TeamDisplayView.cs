/*
 * Shows a team's art, localized name and colour from TeamDisplayData, tracking the pending art
 * request so it can be cancelled when new data arrives or the object is disabled.
 */
using PRIDEREN;
using Texture2DRequest = PRIDEREN.ArtManager.Texture2DRequest;
using PRIDEREN.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TeamDisplayView : MonoBehaviour
{
    [SerializeField] RawImage m_pTeamRawImage = null;
    [SerializeField] TextMeshProUGUI m_pTeamText = null;
    [SerializeField] Image m_pBackground = null;

    private Texture2DRequest m_pTeamRawImageRequest;

    public void SetData(TeamDisplayData pData)
    {
        // Cancelling first means at most one art request is tracked at a time. Each widget is
        // optional and is skipped when unassigned.
        CancelTeamRawImageRequest();

        if (m_pTeamRawImage != null)
        {
            m_pTeamRawImageRequest = ArtManager.RequestRawImageSprite(pData.RewardArtId, m_pTeamRawImage, pData.RewardBundleName);
        }

        if (m_pTeamText != null)
        {
            string sName = Lorrorio.Localization.Localization.GetString(pData.NameLocalizationKey);
            m_pTeamText.text = sName;
        }

        if (m_pBackground != null)
        {
            Color iColor = pData.TeamColor.ToColor();
            m_pBackground.color = iColor;
        }
    }

    /// <summary>
    /// Virtual so subclasses can extend it; an override must call the base method to keep the
    /// pending request cancelled.
    /// </summary>
    protected virtual void OnDisable()
    {
        CancelTeamRawImageRequest();
    }

    private void CancelTeamRawImageRequest()
    {
        if (m_pTeamRawImageRequest != null)
        {
            m_pTeamRawImageRequest.Cancel();
            // Clearing the field makes later cancels harmless no-ops.
            m_pTeamRawImageRequest = null;
        }
    }
}
