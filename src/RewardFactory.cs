/*
 * Turns a RewardType into a fresh instance of an Inspector-assigned prefab, for three uses: the
 * full reward visual from CreateReward, an icon for a reward not yet claimed, and an icon for one
 * already claimed. Every method calls Instantiate with no parent, so the clone starts at the scene
 * root and the caller must parent, position and later destroy it. Types with no matching case
 * return null instead of throwing, so callers need a null check.
 */
using UnityEngine;
using PRIDEREN.Data;

public class RewardFactory : MonoBehaviour
{
    /// <summary>
    /// Each reward kind has a full prefab and an _ObjectiveIcon variant; a field left unassigned
    /// makes Instantiate throw when that type is requested.
    /// </summary>
    [SerializeField]
    private GameObject _softCurrencyPrefab;

    [SerializeField]
    private GameObject _softCurrencyPrefab_ObjectiveIcon;

    [SerializeField]
    private GameObject _hardCurrencyPrefab;

    [SerializeField]
    private GameObject _hardCurrencyPrefab_ObjectiveIcon;

    [SerializeField]
    private GameObject _eliteCurrencyPrefab;

    [SerializeField]
    private GameObject _eliteCurrencyPrefab_ObjectiveIcon;

    [SerializeField]
    private GameObject _basicCurrencyPrefab;

    [SerializeField]
    private GameObject _basicCurrencyPrefab_ObjectiveIcon;

    [SerializeField]
    private GameObject _uniqueCardPrefab_ObjectiveIcon;

    [SerializeField]
    private GameObject _boosterPackPrefab;

    [SerializeField]
    private GameObject _boosterPackPrefab_ObjectiveIcon;

    /// <summary>
    /// Event score has separate solo and guild full prefabs but one icon,
    /// _eventScore_ObjectiveIcon, which only EventScore uses.
    /// </summary>
    [SerializeField]
    private GameObject _eventScorePrefab;

    [SerializeField]
    private GameObject _eventGuildScorePrefab;

    [SerializeField]
    private GameObject _eventScore_ObjectiveIcon;

    [SerializeField]
    private GameObject _claimableReward;

    /// <summary>
    /// Star prefabs serve UnlockStar: m_pStarPrefab for the full reward and two icon prefabs for
    /// its not-claimed and claimed states.
    /// </summary>
    [Header("Reward")]
    [SerializeField]
    private GameObject m_pStarPrefab;

    [SerializeField]
    private GameObject m_pStarIconNotClaimedPrefab;

    [SerializeField]
    private GameObject m_pStarIconClaimedPrefab;

    /// <summary>
    /// The typed creators are public for currencies, while boosters, claimables, event scores and
    /// stars are reached only through CreateReward.
    /// </summary>
    public GameObject CreateSoftCurrency()
    {
        return GameObject.Instantiate(_softCurrencyPrefab) as GameObject;
    }

    public GameObject CreateHardCurrency()
    {
        return GameObject.Instantiate(_hardCurrencyPrefab) as GameObject;
    }

    public GameObject CreateEliteCurrency()
    {
        return GameObject.Instantiate(_eliteCurrencyPrefab) as GameObject;
    }

    public GameObject CreateBasicCurrency()
    {
        return GameObject.Instantiate(_basicCurrencyPrefab) as GameObject;
    }

    private GameObject CreateBoosterPack()
    {
        return GameObject.Instantiate(_boosterPackPrefab) as GameObject;
    }

    private GameObject CreateClaimableReward()
    {
        return GameObject.Instantiate(_claimableReward) as GameObject;
    }

    private GameObject CreateEventScoreReward()
    {
        return GameObject.Instantiate(_eventScorePrefab) as GameObject;
    }

    private GameObject CreateEventGuildScoreReward()
    {
        return GameObject.Instantiate(_eventGuildScorePrefab) as GameObject;
    }

    private GameObject CreateStarReward()
    {
        return GameObject.Instantiate(m_pStarPrefab) as GameObject;
    }

    /// <summary>
    /// Covers nine types; UniqueCard and any unlisted value fall to default and return null, e.g.
    /// CreateReward(RewardType.UniqueCard) yields null.
    /// </summary>
    public GameObject CreateReward(RewardType rewardType)
    {
        GameObject reward = null;        
        switch (rewardType)
        {
            case RewardType.CurrencySoft:
                reward = CreateSoftCurrency();
                break;
            case RewardType.CurrencyHard:
                reward = CreateHardCurrency();
                break;
            case RewardType.CurrencyElite:
                reward = CreateEliteCurrency();
                break;
            case RewardType.BoxProduct:
                reward = CreateBoosterPack();
                break;
            case RewardType.ClaimableReward:
                reward = CreateClaimableReward();
                break;
            case RewardType.EventScore:
                reward = CreateEventScoreReward();
                break;
            case RewardType.GuildEventScore:
                reward = CreateEventGuildScoreReward();
                break;
            case RewardType.UnlockStar:
                reward = CreateStarReward();
                break;
            case RewardType.CurrencyBasic:
                reward = CreateBasicCurrency();
                break;
            default:
                break;
        }

        return reward;
    }

    /// <summary>
    /// Icons map mostly one-to-one, but BoxProduct reuses the unique-card icon and ClaimableReward
    /// uses the booster-pack icon; GuildEventScore has no case and returns null.
    /// </summary>
    public GameObject CreateNotClaimedRewardIcon(RewardType rewardType)
    {
        GameObject reward = null;
        
        switch (rewardType)
        {
            case RewardType.CurrencySoft:
                reward = GameObject.Instantiate(_softCurrencyPrefab_ObjectiveIcon);
                break;
            case RewardType.CurrencyHard:
                reward = GameObject.Instantiate(_hardCurrencyPrefab_ObjectiveIcon);
                break;
            case RewardType.CurrencyElite:
                reward = GameObject.Instantiate(_eliteCurrencyPrefab_ObjectiveIcon);
                break;
            case RewardType.UniqueCard:
                reward = GameObject.Instantiate(_uniqueCardPrefab_ObjectiveIcon);
                break;
            case RewardType.BoxProduct:
                reward = GameObject.Instantiate(_uniqueCardPrefab_ObjectiveIcon);
                break;
            case RewardType.ClaimableReward:
                reward = GameObject.Instantiate(_boosterPackPrefab_ObjectiveIcon);
                break;
            case RewardType.EventScore:
                reward = GameObject.Instantiate(_eventScore_ObjectiveIcon);
                break;
            case RewardType.UnlockStar:
                reward = GameObject.Instantiate(m_pStarIconNotClaimedPrefab);
                break;
            case RewardType.CurrencyBasic:
                reward = GameObject.Instantiate(_basicCurrencyPrefab_ObjectiveIcon);
                break;
            default:
                break;
        }

        return reward;
    }

    /// <summary>
    /// Only UnlockStar has a claimed-state icon; every other type returns null, so callers must
    /// handle null for them.
    /// </summary>
    public GameObject CreateClaimedRewardIcon(RewardType eRewardType)
    {
        switch (eRewardType)
        {
            case RewardType.UnlockStar:
            {
                    return GameObject.Instantiate(m_pStarIconClaimedPrefab) as GameObject;
            }
        }

        return null;
    }
}
