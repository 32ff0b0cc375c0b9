using System.Collections.Generic;

namespace PRIDEREN.Data
{
    /// <summary>
    /// Data whose fields take values from a card's localization variables (see AbilitySerializer).
    /// </summary>
    public interface ILocalizationVariableLink
    {
        List<LocalizationVarLinkData> LocalizationVarLink { get; set; }
    }
}
