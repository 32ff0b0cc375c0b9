using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class Components : TBase
  {

    [Serializable]
    public struct Isset {
      public bool cardDataTable;
      public bool statsDataTable;
      public bool manaDataTable;
      public bool abilityDataTable;
      public bool evergreenDataTable;
      public bool cardArtDataTable;
      public bool boosterProductDataTable;
      public bool dailyRewardsDataTable;
      public bool rewardDataTable;
      public bool boxProductDataTable;
      public bool rewardsDataTable;
      public bool productCurrencyCostDataTable;
      public bool productIAPCostDataTable;
      public bool productStoreDataTable;
      public bool planeswalkerDataTable;
      public bool environmentDataTable;
      public bool planeDataTable;
      public bool encounterDataTable;
      public bool encounterObjectiveDataTable;
      public bool gameConfigurationDataTable;
      public bool encounterSpecialRuleDataTable;
      public bool encounterTutorialEventDataTable;
      public bool GameEventDataTable;
      public bool botParameterDataTable;
      public bool levelProgressionDataTable;
      public bool productCategoryDataTable;
      public bool activityLogEntryDataTable;
      public bool activityLogStaticWidgetsDataTable;
      public bool activityLogDailyRewardDataTable;
      public bool activityLogMessageDataTable;
      public bool activityLogCustomPackDataTable;
      public bool seriesDataTable;
      public bool cardConversionDataTable;
      public bool tiersDataTable;
      public bool elligibilityDataTable;
      public bool opponentDataTable;
      public bool fightingNodeDataTable;
      public bool guildIconDataTable;
      public bool chapterDataTable;
      public bool fightingPointsDataTable;
      public bool deckDataTable;
      public bool futureReleaseDataTable;
      public bool cardSetDataTable;
      public bool salvageConversionDataTable;
      public bool promotionDataTable;
      public bool backendSalvageDataTable;
      public bool stringListDataTable;
      public bool frontendSalvageData;
      public bool salvageScheduleData;
      public bool cardSetGroupData;
      public bool splashScreenData;
      public bool enumListDataTable;
      public bool teamDisplayDataTable;
      public bool profileCustomizationItemData;
      public bool profileProgresssionRewardData;
      public bool animationCurveDataTable;
      public bool discountPromotionDataTable;
      public bool SegmentDefinitionListDataTable;
      public bool VipPlanDataTable;
      public bool VipTierDataTable;
    }

    private List<CardData> _cardDataTable;
    private List<StatsData> _statsDataTable;
    private List<ManaData> _manaDataTable;
    private List<AbilityData> _abilityDataTable;
    private List<EvergreenData> _evergreenDataTable;
    private List<CardArtData> _cardArtDataTable;
    private List<BoosterProductData> _boosterProductDataTable;
    private List<DailyRewardsData> _dailyRewardsDataTable;
    private List<RewardData> _rewardDataTable;
    private List<BoxProductData> _boxProductDataTable;
    private List<RewardsData> _rewardsDataTable;
    private List<ProductCurrencyCostData> _productCurrencyCostDataTable;
    private List<ProductIAPCostData> _productIAPCostDataTable;
    private List<ProductStoreData> _productStoreDataTable;
    private List<PlaneswalkerData> _planeswalkerDataTable;
    private List<EnvironmentData> _environmentDataTable;
    private List<PlaneData> _planeDataTable;
    private List<EncounterData> _encounterDataTable;
    private List<ObjectiveData> _encounterObjectiveDataTable;
    private List<GameConfigurationData> _gameConfigurationDataTable;
    private List<EncounterSpecialRuleData> _encounterSpecialRuleDataTable;
    private List<EncounterTutorialEventData> _encounterTutorialEventDataTable;
    private List<GameEventData> _GameEventDataTable;
    private List<BotParameterData> _botParameterDataTable;
    private List<LevelProgressionData> _levelProgressionDataTable;
    private List<ProductCategoryData> _productCategoryDataTable;
    private List<ActivityLogEntryData> _activityLogEntryDataTable;
    private List<ActivityLogStaticWidgetsData> _activityLogStaticWidgetsDataTable;
    private List<ActivityLogDailyRewardData> _activityLogDailyRewardDataTable;
    private List<ActivityLogMessageData> _activityLogMessageDataTable;
    private List<ActivityLogCustomPackData> _activityLogCustomPackDataTable;
    private List<SeriesData> _seriesDataTable;
    private List<CardConversionData> _cardConversionDataTable;
    private List<TiersData> _tiersDataTable;
    private List<ElligibilityData> _elligibilityDataTable;
    private List<OpponentData> _opponentDataTable;
    private List<FightingNodeData> _fightingNodeDataTable;
    private List<GuildIconData> _guildIconDataTable;
    private List<ChapterData> _chapterDataTable;
    private List<FightingPointsData> _fightingPointsDataTable;
    private List<DeckData> _deckDataTable;
    private List<FutureReleaseData> _futureReleaseDataTable;
    private List<CardSetData> _cardSetDataTable;
    private List<SalvageConversionData> _salvageConversionDataTable;
    private List<PromotionData> _promotionDataTable;
    private List<BackendSalvageData> _backendSalvageDataTable;
    private List<StringListData> _stringListDataTable;
    private List<FrontendSalvageData> _frontendSalvageData;
    private List<SalvageScheduleData> _salvageScheduleData;
    private List<CardSetGroupData> _cardSetGroupData;
    private List<SplashScreenData> _splashScreenData;
    private List<EnumListData> _enumListDataTable;
    private List<TeamDisplayData> _teamDisplayDataTable;
    private List<ProfileCustomizationItemData> _profileCustomizationItemData;
    private List<ProfileProgresssionRewardData> _profileProgresssionRewardData;
    private List<AnimationCurveData> _animationCurveDataTable;
    private List<DiscountPromotionData> _discountPromotionDataTable;
    private List<SegmentDefinitionListData> _SegmentDefinitionListDataTable;
    private List<VipPlanData> _VipPlanDataTable;
    private List<VipTierData> _VipTierDataTable;

    public List<CardData> CardDataTable
    {
      get
      {
        return _cardDataTable;
      }
      set
      {
        __isset.cardDataTable = true;
        this._cardDataTable = value;
      }
    }

    public List<StatsData> StatsDataTable
    {
      get
      {
        return _statsDataTable;
      }
      set
      {
        __isset.statsDataTable = true;
        this._statsDataTable = value;
      }
    }

    public List<ManaData> ManaDataTable
    {
      get
      {
        return _manaDataTable;
      }
      set
      {
        __isset.manaDataTable = true;
        this._manaDataTable = value;
      }
    }

    public List<AbilityData> AbilityDataTable
    {
      get
      {
        return _abilityDataTable;
      }
      set
      {
        __isset.abilityDataTable = true;
        this._abilityDataTable = value;
      }
    }

    public List<EvergreenData> EvergreenDataTable
    {
      get
      {
        return _evergreenDataTable;
      }
      set
      {
        __isset.evergreenDataTable = true;
        this._evergreenDataTable = value;
      }
    }

    public List<CardArtData> CardArtDataTable
    {
      get
      {
        return _cardArtDataTable;
      }
      set
      {
        __isset.cardArtDataTable = true;
        this._cardArtDataTable = value;
      }
    }

    public List<BoosterProductData> BoosterProductDataTable
    {
      get
      {
        return _boosterProductDataTable;
      }
      set
      {
        __isset.boosterProductDataTable = true;
        this._boosterProductDataTable = value;
      }
    }

    public List<DailyRewardsData> DailyRewardsDataTable
    {
      get
      {
        return _dailyRewardsDataTable;
      }
      set
      {
        __isset.dailyRewardsDataTable = true;
        this._dailyRewardsDataTable = value;
      }
    }

    public List<RewardData> RewardDataTable
    {
      get
      {
        return _rewardDataTable;
      }
      set
      {
        __isset.rewardDataTable = true;
        this._rewardDataTable = value;
      }
    }

    public List<BoxProductData> BoxProductDataTable
    {
      get
      {
        return _boxProductDataTable;
      }
      set
      {
        __isset.boxProductDataTable = true;
        this._boxProductDataTable = value;
      }
    }

    public List<RewardsData> RewardsDataTable
    {
      get
      {
        return _rewardsDataTable;
      }
      set
      {
        __isset.rewardsDataTable = true;
        this._rewardsDataTable = value;
      }
    }

    public List<ProductCurrencyCostData> ProductCurrencyCostDataTable
    {
      get
      {
        return _productCurrencyCostDataTable;
      }
      set
      {
        __isset.productCurrencyCostDataTable = true;
        this._productCurrencyCostDataTable = value;
      }
    }

    public List<ProductIAPCostData> ProductIAPCostDataTable
    {
      get
      {
        return _productIAPCostDataTable;
      }
      set
      {
        __isset.productIAPCostDataTable = true;
        this._productIAPCostDataTable = value;
      }
    }

    public List<ProductStoreData> ProductStoreDataTable
    {
      get
      {
        return _productStoreDataTable;
      }
      set
      {
        __isset.productStoreDataTable = true;
        this._productStoreDataTable = value;
      }
    }

    public List<PlaneswalkerData> PlaneswalkerDataTable
    {
      get
      {
        return _planeswalkerDataTable;
      }
      set
      {
        __isset.planeswalkerDataTable = true;
        this._planeswalkerDataTable = value;
      }
    }

    public List<EnvironmentData> EnvironmentDataTable
    {
      get
      {
        return _environmentDataTable;
      }
      set
      {
        __isset.environmentDataTable = true;
        this._environmentDataTable = value;
      }
    }

    public List<PlaneData> PlaneDataTable
    {
      get
      {
        return _planeDataTable;
      }
      set
      {
        __isset.planeDataTable = true;
        this._planeDataTable = value;
      }
    }

    public List<EncounterData> EncounterDataTable
    {
      get
      {
        return _encounterDataTable;
      }
      set
      {
        __isset.encounterDataTable = true;
        this._encounterDataTable = value;
      }
    }

    public List<ObjectiveData> EncounterObjectiveDataTable
    {
      get
      {
        return _encounterObjectiveDataTable;
      }
      set
      {
        __isset.encounterObjectiveDataTable = true;
        this._encounterObjectiveDataTable = value;
      }
    }

    public List<GameConfigurationData> GameConfigurationDataTable
    {
      get
      {
        return _gameConfigurationDataTable;
      }
      set
      {
        __isset.gameConfigurationDataTable = true;
        this._gameConfigurationDataTable = value;
      }
    }

    public List<EncounterSpecialRuleData> EncounterSpecialRuleDataTable
    {
      get
      {
        return _encounterSpecialRuleDataTable;
      }
      set
      {
        __isset.encounterSpecialRuleDataTable = true;
        this._encounterSpecialRuleDataTable = value;
      }
    }

    public List<EncounterTutorialEventData> EncounterTutorialEventDataTable
    {
      get
      {
        return _encounterTutorialEventDataTable;
      }
      set
      {
        __isset.encounterTutorialEventDataTable = true;
        this._encounterTutorialEventDataTable = value;
      }
    }

    public List<GameEventData> GameEventDataTable
    {
      get
      {
        return _GameEventDataTable;
      }
      set
      {
        __isset.GameEventDataTable = true;
        this._GameEventDataTable = value;
      }
    }

    public List<BotParameterData> BotParameterDataTable
    {
      get
      {
        return _botParameterDataTable;
      }
      set
      {
        __isset.botParameterDataTable = true;
        this._botParameterDataTable = value;
      }
    }

    public List<LevelProgressionData> LevelProgressionDataTable
    {
      get
      {
        return _levelProgressionDataTable;
      }
      set
      {
        __isset.levelProgressionDataTable = true;
        this._levelProgressionDataTable = value;
      }
    }

    public List<ProductCategoryData> ProductCategoryDataTable
    {
      get
      {
        return _productCategoryDataTable;
      }
      set
      {
        __isset.productCategoryDataTable = true;
        this._productCategoryDataTable = value;
      }
    }

    public List<ActivityLogEntryData> ActivityLogEntryDataTable
    {
      get
      {
        return _activityLogEntryDataTable;
      }
      set
      {
        __isset.activityLogEntryDataTable = true;
        this._activityLogEntryDataTable = value;
      }
    }

    public List<ActivityLogStaticWidgetsData> ActivityLogStaticWidgetsDataTable
    {
      get
      {
        return _activityLogStaticWidgetsDataTable;
      }
      set
      {
        __isset.activityLogStaticWidgetsDataTable = true;
        this._activityLogStaticWidgetsDataTable = value;
      }
    }

    public List<ActivityLogDailyRewardData> ActivityLogDailyRewardDataTable
    {
      get
      {
        return _activityLogDailyRewardDataTable;
      }
      set
      {
        __isset.activityLogDailyRewardDataTable = true;
        this._activityLogDailyRewardDataTable = value;
      }
    }

    public List<ActivityLogMessageData> ActivityLogMessageDataTable
    {
      get
      {
        return _activityLogMessageDataTable;
      }
      set
      {
        __isset.activityLogMessageDataTable = true;
        this._activityLogMessageDataTable = value;
      }
    }

    public List<ActivityLogCustomPackData> ActivityLogCustomPackDataTable
    {
      get
      {
        return _activityLogCustomPackDataTable;
      }
      set
      {
        __isset.activityLogCustomPackDataTable = true;
        this._activityLogCustomPackDataTable = value;
      }
    }

    public List<SeriesData> SeriesDataTable
    {
      get
      {
        return _seriesDataTable;
      }
      set
      {
        __isset.seriesDataTable = true;
        this._seriesDataTable = value;
      }
    }

    public List<CardConversionData> CardConversionDataTable
    {
      get
      {
        return _cardConversionDataTable;
      }
      set
      {
        __isset.cardConversionDataTable = true;
        this._cardConversionDataTable = value;
      }
    }

    public List<TiersData> TiersDataTable
    {
      get
      {
        return _tiersDataTable;
      }
      set
      {
        __isset.tiersDataTable = true;
        this._tiersDataTable = value;
      }
    }

    public List<ElligibilityData> ElligibilityDataTable
    {
      get
      {
        return _elligibilityDataTable;
      }
      set
      {
        __isset.elligibilityDataTable = true;
        this._elligibilityDataTable = value;
      }
    }

    public List<OpponentData> OpponentDataTable
    {
      get
      {
        return _opponentDataTable;
      }
      set
      {
        __isset.opponentDataTable = true;
        this._opponentDataTable = value;
      }
    }

    public List<FightingNodeData> FightingNodeDataTable
    {
      get
      {
        return _fightingNodeDataTable;
      }
      set
      {
        __isset.fightingNodeDataTable = true;
        this._fightingNodeDataTable = value;
      }
    }

    public List<GuildIconData> GuildIconDataTable
    {
      get
      {
        return _guildIconDataTable;
      }
      set
      {
        __isset.guildIconDataTable = true;
        this._guildIconDataTable = value;
      }
    }

    public List<ChapterData> ChapterDataTable
    {
      get
      {
        return _chapterDataTable;
      }
      set
      {
        __isset.chapterDataTable = true;
        this._chapterDataTable = value;
      }
    }

    public List<FightingPointsData> FightingPointsDataTable
    {
      get
      {
        return _fightingPointsDataTable;
      }
      set
      {
        __isset.fightingPointsDataTable = true;
        this._fightingPointsDataTable = value;
      }
    }

    public List<DeckData> DeckDataTable
    {
      get
      {
        return _deckDataTable;
      }
      set
      {
        __isset.deckDataTable = true;
        this._deckDataTable = value;
      }
    }

    public List<FutureReleaseData> FutureReleaseDataTable
    {
      get
      {
        return _futureReleaseDataTable;
      }
      set
      {
        __isset.futureReleaseDataTable = true;
        this._futureReleaseDataTable = value;
      }
    }

    public List<CardSetData> CardSetDataTable
    {
      get
      {
        return _cardSetDataTable;
      }
      set
      {
        __isset.cardSetDataTable = true;
        this._cardSetDataTable = value;
      }
    }

    public List<SalvageConversionData> SalvageConversionDataTable
    {
      get
      {
        return _salvageConversionDataTable;
      }
      set
      {
        __isset.salvageConversionDataTable = true;
        this._salvageConversionDataTable = value;
      }
    }

    public List<PromotionData> PromotionDataTable
    {
      get
      {
        return _promotionDataTable;
      }
      set
      {
        __isset.promotionDataTable = true;
        this._promotionDataTable = value;
      }
    }

    public List<BackendSalvageData> BackendSalvageDataTable
    {
      get
      {
        return _backendSalvageDataTable;
      }
      set
      {
        __isset.backendSalvageDataTable = true;
        this._backendSalvageDataTable = value;
      }
    }

    public List<StringListData> StringListDataTable
    {
      get
      {
        return _stringListDataTable;
      }
      set
      {
        __isset.stringListDataTable = true;
        this._stringListDataTable = value;
      }
    }

    public List<FrontendSalvageData> FrontendSalvageData
    {
      get
      {
        return _frontendSalvageData;
      }
      set
      {
        __isset.frontendSalvageData = true;
        this._frontendSalvageData = value;
      }
    }

    public List<SalvageScheduleData> SalvageScheduleData
    {
      get
      {
        return _salvageScheduleData;
      }
      set
      {
        __isset.salvageScheduleData = true;
        this._salvageScheduleData = value;
      }
    }

    public List<CardSetGroupData> CardSetGroupData
    {
      get
      {
        return _cardSetGroupData;
      }
      set
      {
        __isset.cardSetGroupData = true;
        this._cardSetGroupData = value;
      }
    }

    public List<SplashScreenData> SplashScreenData
    {
      get
      {
        return _splashScreenData;
      }
      set
      {
        __isset.splashScreenData = true;
        this._splashScreenData = value;
      }
    }

    public List<EnumListData> EnumListDataTable
    {
      get
      {
        return _enumListDataTable;
      }
      set
      {
        __isset.enumListDataTable = true;
        this._enumListDataTable = value;
      }
    }

    public List<TeamDisplayData> TeamDisplayDataTable
    {
      get
      {
        return _teamDisplayDataTable;
      }
      set
      {
        __isset.teamDisplayDataTable = true;
        this._teamDisplayDataTable = value;
      }
    }

    public List<ProfileCustomizationItemData> ProfileCustomizationItemData
    {
      get
      {
        return _profileCustomizationItemData;
      }
      set
      {
        __isset.profileCustomizationItemData = true;
        this._profileCustomizationItemData = value;
      }
    }

    public List<ProfileProgresssionRewardData> ProfileProgresssionRewardData
    {
      get
      {
        return _profileProgresssionRewardData;
      }
      set
      {
        __isset.profileProgresssionRewardData = true;
        this._profileProgresssionRewardData = value;
      }
    }

    public List<AnimationCurveData> AnimationCurveDataTable
    {
      get
      {
        return _animationCurveDataTable;
      }
      set
      {
        __isset.animationCurveDataTable = true;
        this._animationCurveDataTable = value;
      }
    }

    public List<DiscountPromotionData> DiscountPromotionDataTable
    {
      get
      {
        return _discountPromotionDataTable;
      }
      set
      {
        __isset.discountPromotionDataTable = true;
        this._discountPromotionDataTable = value;
      }
    }

    public List<SegmentDefinitionListData> SegmentDefinitionListDataTable
    {
      get
      {
        return _SegmentDefinitionListDataTable;
      }
      set
      {
        __isset.SegmentDefinitionListDataTable = true;
        this._SegmentDefinitionListDataTable = value;
      }
    }

    public List<VipPlanData> VipPlanDataTable
    {
      get
      {
        return _VipPlanDataTable;
      }
      set
      {
        __isset.VipPlanDataTable = true;
        this._VipPlanDataTable = value;
      }
    }

    public List<VipTierData> VipTierDataTable
    {
      get
      {
        return _VipTierDataTable;
      }
      set
      {
        __isset.VipTierDataTable = true;
        this._VipTierDataTable = value;
      }
    }

    public Isset __isset;

    public Components() {
    }

    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      TField field;
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        switch (field.ID)
        {
          case 2:
            if (field.Type == TType.List) {
              CardDataTable = new List<CardData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                CardData elem = new CardData();
                elem.Read(iprot);
                CardDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              StatsDataTable = new List<StatsData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                StatsData elem = new StatsData();
                elem.Read(iprot);
                StatsDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              ManaDataTable = new List<ManaData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ManaData elem = new ManaData();
                elem.Read(iprot);
                ManaDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              AbilityDataTable = new List<AbilityData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                AbilityData elem = new AbilityData();
                elem.Read(iprot);
                AbilityDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              EvergreenDataTable = new List<EvergreenData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                EvergreenData elem = new EvergreenData();
                elem.Read(iprot);
                EvergreenDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              CardArtDataTable = new List<CardArtData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                CardArtData elem = new CardArtData();
                elem.Read(iprot);
                CardArtDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List) {
              BoosterProductDataTable = new List<BoosterProductData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                BoosterProductData elem = new BoosterProductData();
                elem.Read(iprot);
                BoosterProductDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.List) {
              DailyRewardsDataTable = new List<DailyRewardsData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                DailyRewardsData elem = new DailyRewardsData();
                elem.Read(iprot);
                DailyRewardsDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List) {
              RewardDataTable = new List<RewardData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                RewardData elem = new RewardData();
                elem.Read(iprot);
                RewardDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.List) {
              BoxProductDataTable = new List<BoxProductData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                BoxProductData elem = new BoxProductData();
                elem.Read(iprot);
                BoxProductDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.List) {
              RewardsDataTable = new List<RewardsData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                RewardsData elem = new RewardsData();
                elem.Read(iprot);
                RewardsDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.List) {
              ProductCurrencyCostDataTable = new List<ProductCurrencyCostData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ProductCurrencyCostData elem = new ProductCurrencyCostData();
                elem.Read(iprot);
                ProductCurrencyCostDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.List) {
              ProductIAPCostDataTable = new List<ProductIAPCostData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ProductIAPCostData elem = new ProductIAPCostData();
                elem.Read(iprot);
                ProductIAPCostDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.List) {
              ProductStoreDataTable = new List<ProductStoreData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ProductStoreData elem = new ProductStoreData();
                elem.Read(iprot);
                ProductStoreDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.List) {
              PlaneswalkerDataTable = new List<PlaneswalkerData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                PlaneswalkerData elem = new PlaneswalkerData();
                elem.Read(iprot);
                PlaneswalkerDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.List) {
              EnvironmentDataTable = new List<EnvironmentData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                EnvironmentData elem = new EnvironmentData();
                elem.Read(iprot);
                EnvironmentDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.List) {
              PlaneDataTable = new List<PlaneData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                PlaneData elem = new PlaneData();
                elem.Read(iprot);
                PlaneDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.List) {
              EncounterDataTable = new List<EncounterData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                EncounterData elem = new EncounterData();
                elem.Read(iprot);
                EncounterDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.List) {
              EncounterObjectiveDataTable = new List<ObjectiveData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ObjectiveData elem = new ObjectiveData();
                elem.Read(iprot);
                EncounterObjectiveDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.List) {
              GameConfigurationDataTable = new List<GameConfigurationData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                GameConfigurationData elem = new GameConfigurationData();
                elem.Read(iprot);
                GameConfigurationDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.List) {
              EncounterSpecialRuleDataTable = new List<EncounterSpecialRuleData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                EncounterSpecialRuleData elem = new EncounterSpecialRuleData();
                elem.Read(iprot);
                EncounterSpecialRuleDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.List) {
              EncounterTutorialEventDataTable = new List<EncounterTutorialEventData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                EncounterTutorialEventData elem = new EncounterTutorialEventData();
                elem.Read(iprot);
                EncounterTutorialEventDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.List) {
              GameEventDataTable = new List<GameEventData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                GameEventData elem = new GameEventData();
                elem.Read(iprot);
                GameEventDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.List) {
              BotParameterDataTable = new List<BotParameterData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                BotParameterData elem = new BotParameterData();
                elem.Read(iprot);
                BotParameterDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.List) {
              LevelProgressionDataTable = new List<LevelProgressionData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                LevelProgressionData elem = new LevelProgressionData();
                elem.Read(iprot);
                LevelProgressionDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.List) {
              ProductCategoryDataTable = new List<ProductCategoryData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ProductCategoryData elem = new ProductCategoryData();
                elem.Read(iprot);
                ProductCategoryDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.List) {
              ActivityLogEntryDataTable = new List<ActivityLogEntryData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ActivityLogEntryData elem = new ActivityLogEntryData();
                elem.Read(iprot);
                ActivityLogEntryDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == TType.List) {
              ActivityLogStaticWidgetsDataTable = new List<ActivityLogStaticWidgetsData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ActivityLogStaticWidgetsData elem = new ActivityLogStaticWidgetsData();
                elem.Read(iprot);
                ActivityLogStaticWidgetsDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 34:
            if (field.Type == TType.List) {
              ActivityLogDailyRewardDataTable = new List<ActivityLogDailyRewardData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ActivityLogDailyRewardData elem = new ActivityLogDailyRewardData();
                elem.Read(iprot);
                ActivityLogDailyRewardDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 35:
            if (field.Type == TType.List) {
              ActivityLogMessageDataTable = new List<ActivityLogMessageData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ActivityLogMessageData elem = new ActivityLogMessageData();
                elem.Read(iprot);
                ActivityLogMessageDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 36:
            if (field.Type == TType.List) {
              ActivityLogCustomPackDataTable = new List<ActivityLogCustomPackData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ActivityLogCustomPackData elem = new ActivityLogCustomPackData();
                elem.Read(iprot);
                ActivityLogCustomPackDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 37:
            if (field.Type == TType.List) {
              SeriesDataTable = new List<SeriesData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                SeriesData elem = new SeriesData();
                elem.Read(iprot);
                SeriesDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 38:
            if (field.Type == TType.List) {
              CardConversionDataTable = new List<CardConversionData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                CardConversionData elem = new CardConversionData();
                elem.Read(iprot);
                CardConversionDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.List) {
              TiersDataTable = new List<TiersData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                TiersData elem = new TiersData();
                elem.Read(iprot);
                TiersDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 41:
            if (field.Type == TType.List) {
              ElligibilityDataTable = new List<ElligibilityData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ElligibilityData elem = new ElligibilityData();
                elem.Read(iprot);
                ElligibilityDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 42:
            if (field.Type == TType.List) {
              OpponentDataTable = new List<OpponentData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                OpponentData elem = new OpponentData();
                elem.Read(iprot);
                OpponentDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 43:
            if (field.Type == TType.List) {
              FightingNodeDataTable = new List<FightingNodeData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                FightingNodeData elem = new FightingNodeData();
                elem.Read(iprot);
                FightingNodeDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 44:
            if (field.Type == TType.List) {
              GuildIconDataTable = new List<GuildIconData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                GuildIconData elem = new GuildIconData();
                elem.Read(iprot);
                GuildIconDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 45:
            if (field.Type == TType.List) {
              ChapterDataTable = new List<ChapterData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ChapterData elem = new ChapterData();
                elem.Read(iprot);
                ChapterDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 46:
            if (field.Type == TType.List) {
              FightingPointsDataTable = new List<FightingPointsData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                FightingPointsData elem = new FightingPointsData();
                elem.Read(iprot);
                FightingPointsDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 47:
            if (field.Type == TType.List) {
              DeckDataTable = new List<DeckData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                DeckData elem = new DeckData();
                elem.Read(iprot);
                DeckDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 50:
            if (field.Type == TType.List) {
              FutureReleaseDataTable = new List<FutureReleaseData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                FutureReleaseData elem = new FutureReleaseData();
                elem.Read(iprot);
                FutureReleaseDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 51:
            if (field.Type == TType.List) {
              CardSetDataTable = new List<CardSetData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                CardSetData elem = new CardSetData();
                elem.Read(iprot);
                CardSetDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 52:
            if (field.Type == TType.List) {
              SalvageConversionDataTable = new List<SalvageConversionData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                SalvageConversionData elem = new SalvageConversionData();
                elem.Read(iprot);
                SalvageConversionDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 53:
            if (field.Type == TType.List) {
              PromotionDataTable = new List<PromotionData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                PromotionData elem = new PromotionData();
                elem.Read(iprot);
                PromotionDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 54:
            if (field.Type == TType.List) {
              BackendSalvageDataTable = new List<BackendSalvageData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                BackendSalvageData elem = new BackendSalvageData();
                elem.Read(iprot);
                BackendSalvageDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 55:
            if (field.Type == TType.List) {
              StringListDataTable = new List<StringListData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                StringListData elem = new StringListData();
                elem.Read(iprot);
                StringListDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 56:
            if (field.Type == TType.List) {
              this.FrontendSalvageData = new List<FrontendSalvageData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                FrontendSalvageData elem = new FrontendSalvageData();
                elem.Read(iprot);
                this.FrontendSalvageData.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 57:
            if (field.Type == TType.List) {
              this.SalvageScheduleData = new List<SalvageScheduleData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                SalvageScheduleData elem = new SalvageScheduleData();
                elem.Read(iprot);
                this.SalvageScheduleData.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 58:
            if (field.Type == TType.List) {
              this.CardSetGroupData = new List<CardSetGroupData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                CardSetGroupData elem = new CardSetGroupData();
                elem.Read(iprot);
                this.CardSetGroupData.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 59:
            if (field.Type == TType.List) {
              this.SplashScreenData = new List<SplashScreenData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                SplashScreenData elem = new SplashScreenData();
                elem.Read(iprot);
                this.SplashScreenData.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 60:
            if (field.Type == TType.List) {
              EnumListDataTable = new List<EnumListData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                EnumListData elem = new EnumListData();
                elem.Read(iprot);
                EnumListDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 61:
            if (field.Type == TType.List) {
              TeamDisplayDataTable = new List<TeamDisplayData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                TeamDisplayData elem = new TeamDisplayData();
                elem.Read(iprot);
                TeamDisplayDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 62:
            if (field.Type == TType.List) {
              this.ProfileCustomizationItemData = new List<ProfileCustomizationItemData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ProfileCustomizationItemData elem = new ProfileCustomizationItemData();
                elem.Read(iprot);
                this.ProfileCustomizationItemData.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 63:
            if (field.Type == TType.List) {
              this.ProfileProgresssionRewardData = new List<ProfileProgresssionRewardData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                ProfileProgresssionRewardData elem = new ProfileProgresssionRewardData();
                elem.Read(iprot);
                this.ProfileProgresssionRewardData.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 64:
            if (field.Type == TType.List) {
              AnimationCurveDataTable = new List<AnimationCurveData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                AnimationCurveData elem = new AnimationCurveData();
                elem.Read(iprot);
                AnimationCurveDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 65:
            if (field.Type == TType.List) {
              DiscountPromotionDataTable = new List<DiscountPromotionData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                DiscountPromotionData elem = new DiscountPromotionData();
                elem.Read(iprot);
                DiscountPromotionDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 66:
            if (field.Type == TType.List) {
              SegmentDefinitionListDataTable = new List<SegmentDefinitionListData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                SegmentDefinitionListData elem = new SegmentDefinitionListData();
                elem.Read(iprot);
                SegmentDefinitionListDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 67:
            if (field.Type == TType.List) {
              VipPlanDataTable = new List<VipPlanData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                VipPlanData elem = new VipPlanData();
                elem.Read(iprot);
                VipPlanDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 68:
            if (field.Type == TType.List) {
              VipTierDataTable = new List<VipTierData>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; ++i)
              {
                VipTierData elem = new VipTierData();
                elem.Read(iprot);
                VipTierDataTable.Add(elem);
              }
              iprot.ReadListEnd();
            } else {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("Components");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if ((CardDataTable != null && __isset.cardDataTable) || forceIsSet) {
        field.Name = "cardDataTable";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, CardDataTable.Count));
        foreach (CardData item in CardDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((StatsDataTable != null && __isset.statsDataTable) || forceIsSet) {
        field.Name = "statsDataTable";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, StatsDataTable.Count));
        foreach (StatsData item in StatsDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ManaDataTable != null && __isset.manaDataTable) || forceIsSet) {
        field.Name = "manaDataTable";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ManaDataTable.Count));
        foreach (ManaData item in ManaDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((AbilityDataTable != null && __isset.abilityDataTable) || forceIsSet) {
        field.Name = "abilityDataTable";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, AbilityDataTable.Count));
        foreach (AbilityData item in AbilityDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((EvergreenDataTable != null && __isset.evergreenDataTable) || forceIsSet) {
        field.Name = "evergreenDataTable";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, EvergreenDataTable.Count));
        foreach (EvergreenData item in EvergreenDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((CardArtDataTable != null && __isset.cardArtDataTable) || forceIsSet) {
        field.Name = "cardArtDataTable";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, CardArtDataTable.Count));
        foreach (CardArtData item in CardArtDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((BoosterProductDataTable != null && __isset.boosterProductDataTable) || forceIsSet) {
        field.Name = "boosterProductDataTable";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, BoosterProductDataTable.Count));
        foreach (BoosterProductData item in BoosterProductDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((DailyRewardsDataTable != null && __isset.dailyRewardsDataTable) || forceIsSet) {
        field.Name = "dailyRewardsDataTable";
        field.Type = TType.List;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, DailyRewardsDataTable.Count));
        foreach (DailyRewardsData item in DailyRewardsDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((RewardDataTable != null && __isset.rewardDataTable) || forceIsSet) {
        field.Name = "rewardDataTable";
        field.Type = TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, RewardDataTable.Count));
        foreach (RewardData item in RewardDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((BoxProductDataTable != null && __isset.boxProductDataTable) || forceIsSet) {
        field.Name = "boxProductDataTable";
        field.Type = TType.List;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, BoxProductDataTable.Count));
        foreach (BoxProductData item in BoxProductDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((RewardsDataTable != null && __isset.rewardsDataTable) || forceIsSet) {
        field.Name = "rewardsDataTable";
        field.Type = TType.List;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, RewardsDataTable.Count));
        foreach (RewardsData item in RewardsDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ProductCurrencyCostDataTable != null && __isset.productCurrencyCostDataTable) || forceIsSet) {
        field.Name = "productCurrencyCostDataTable";
        field.Type = TType.List;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ProductCurrencyCostDataTable.Count));
        foreach (ProductCurrencyCostData item in ProductCurrencyCostDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ProductIAPCostDataTable != null && __isset.productIAPCostDataTable) || forceIsSet) {
        field.Name = "productIAPCostDataTable";
        field.Type = TType.List;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ProductIAPCostDataTable.Count));
        foreach (ProductIAPCostData item in ProductIAPCostDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ProductStoreDataTable != null && __isset.productStoreDataTable) || forceIsSet) {
        field.Name = "productStoreDataTable";
        field.Type = TType.List;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ProductStoreDataTable.Count));
        foreach (ProductStoreData item in ProductStoreDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((PlaneswalkerDataTable != null && __isset.planeswalkerDataTable) || forceIsSet) {
        field.Name = "planeswalkerDataTable";
        field.Type = TType.List;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, PlaneswalkerDataTable.Count));
        foreach (PlaneswalkerData item in PlaneswalkerDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((EnvironmentDataTable != null && __isset.environmentDataTable) || forceIsSet) {
        field.Name = "environmentDataTable";
        field.Type = TType.List;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, EnvironmentDataTable.Count));
        foreach (EnvironmentData item in EnvironmentDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((PlaneDataTable != null && __isset.planeDataTable) || forceIsSet) {
        field.Name = "planeDataTable";
        field.Type = TType.List;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, PlaneDataTable.Count));
        foreach (PlaneData item in PlaneDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((EncounterDataTable != null && __isset.encounterDataTable) || forceIsSet) {
        field.Name = "encounterDataTable";
        field.Type = TType.List;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, EncounterDataTable.Count));
        foreach (EncounterData item in EncounterDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((EncounterObjectiveDataTable != null && __isset.encounterObjectiveDataTable) || forceIsSet) {
        field.Name = "encounterObjectiveDataTable";
        field.Type = TType.List;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, EncounterObjectiveDataTable.Count));
        foreach (ObjectiveData item in EncounterObjectiveDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((GameConfigurationDataTable != null && __isset.gameConfigurationDataTable) || forceIsSet) {
        field.Name = "gameConfigurationDataTable";
        field.Type = TType.List;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, GameConfigurationDataTable.Count));
        foreach (GameConfigurationData item in GameConfigurationDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((EncounterSpecialRuleDataTable != null && __isset.encounterSpecialRuleDataTable) || forceIsSet) {
        field.Name = "encounterSpecialRuleDataTable";
        field.Type = TType.List;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, EncounterSpecialRuleDataTable.Count));
        foreach (EncounterSpecialRuleData item in EncounterSpecialRuleDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((EncounterTutorialEventDataTable != null && __isset.encounterTutorialEventDataTable) || forceIsSet) {
        field.Name = "encounterTutorialEventDataTable";
        field.Type = TType.List;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, EncounterTutorialEventDataTable.Count));
        foreach (EncounterTutorialEventData item in EncounterTutorialEventDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((GameEventDataTable != null && __isset.GameEventDataTable) || forceIsSet) {
        field.Name = "GameEventDataTable";
        field.Type = TType.List;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, GameEventDataTable.Count));
        foreach (GameEventData item in GameEventDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((BotParameterDataTable != null && __isset.botParameterDataTable) || forceIsSet) {
        field.Name = "botParameterDataTable";
        field.Type = TType.List;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, BotParameterDataTable.Count));
        foreach (BotParameterData item in BotParameterDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((LevelProgressionDataTable != null && __isset.levelProgressionDataTable) || forceIsSet) {
        field.Name = "levelProgressionDataTable";
        field.Type = TType.List;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, LevelProgressionDataTable.Count));
        foreach (LevelProgressionData item in LevelProgressionDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ProductCategoryDataTable != null && __isset.productCategoryDataTable) || forceIsSet) {
        field.Name = "productCategoryDataTable";
        field.Type = TType.List;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ProductCategoryDataTable.Count));
        foreach (ProductCategoryData item in ProductCategoryDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ActivityLogEntryDataTable != null && __isset.activityLogEntryDataTable) || forceIsSet) {
        field.Name = "activityLogEntryDataTable";
        field.Type = TType.List;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ActivityLogEntryDataTable.Count));
        foreach (ActivityLogEntryData item in ActivityLogEntryDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ActivityLogStaticWidgetsDataTable != null && __isset.activityLogStaticWidgetsDataTable) || forceIsSet) {
        field.Name = "activityLogStaticWidgetsDataTable";
        field.Type = TType.List;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ActivityLogStaticWidgetsDataTable.Count));
        foreach (ActivityLogStaticWidgetsData item in ActivityLogStaticWidgetsDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ActivityLogDailyRewardDataTable != null && __isset.activityLogDailyRewardDataTable) || forceIsSet) {
        field.Name = "activityLogDailyRewardDataTable";
        field.Type = TType.List;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ActivityLogDailyRewardDataTable.Count));
        foreach (ActivityLogDailyRewardData item in ActivityLogDailyRewardDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ActivityLogMessageDataTable != null && __isset.activityLogMessageDataTable) || forceIsSet) {
        field.Name = "activityLogMessageDataTable";
        field.Type = TType.List;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ActivityLogMessageDataTable.Count));
        foreach (ActivityLogMessageData item in ActivityLogMessageDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ActivityLogCustomPackDataTable != null && __isset.activityLogCustomPackDataTable) || forceIsSet) {
        field.Name = "activityLogCustomPackDataTable";
        field.Type = TType.List;
        field.ID = 36;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ActivityLogCustomPackDataTable.Count));
        foreach (ActivityLogCustomPackData item in ActivityLogCustomPackDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((SeriesDataTable != null && __isset.seriesDataTable) || forceIsSet) {
        field.Name = "seriesDataTable";
        field.Type = TType.List;
        field.ID = 37;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, SeriesDataTable.Count));
        foreach (SeriesData item in SeriesDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((CardConversionDataTable != null && __isset.cardConversionDataTable) || forceIsSet) {
        field.Name = "cardConversionDataTable";
        field.Type = TType.List;
        field.ID = 38;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, CardConversionDataTable.Count));
        foreach (CardConversionData item in CardConversionDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((TiersDataTable != null && __isset.tiersDataTable) || forceIsSet) {
        field.Name = "tiersDataTable";
        field.Type = TType.List;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, TiersDataTable.Count));
        foreach (TiersData item in TiersDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ElligibilityDataTable != null && __isset.elligibilityDataTable) || forceIsSet) {
        field.Name = "elligibilityDataTable";
        field.Type = TType.List;
        field.ID = 41;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ElligibilityDataTable.Count));
        foreach (ElligibilityData item in ElligibilityDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((OpponentDataTable != null && __isset.opponentDataTable) || forceIsSet) {
        field.Name = "opponentDataTable";
        field.Type = TType.List;
        field.ID = 42;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, OpponentDataTable.Count));
        foreach (OpponentData item in OpponentDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((FightingNodeDataTable != null && __isset.fightingNodeDataTable) || forceIsSet) {
        field.Name = "fightingNodeDataTable";
        field.Type = TType.List;
        field.ID = 43;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, FightingNodeDataTable.Count));
        foreach (FightingNodeData item in FightingNodeDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((GuildIconDataTable != null && __isset.guildIconDataTable) || forceIsSet) {
        field.Name = "guildIconDataTable";
        field.Type = TType.List;
        field.ID = 44;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, GuildIconDataTable.Count));
        foreach (GuildIconData item in GuildIconDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((ChapterDataTable != null && __isset.chapterDataTable) || forceIsSet) {
        field.Name = "chapterDataTable";
        field.Type = TType.List;
        field.ID = 45;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, ChapterDataTable.Count));
        foreach (ChapterData item in ChapterDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((FightingPointsDataTable != null && __isset.fightingPointsDataTable) || forceIsSet) {
        field.Name = "fightingPointsDataTable";
        field.Type = TType.List;
        field.ID = 46;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, FightingPointsDataTable.Count));
        foreach (FightingPointsData item in FightingPointsDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((DeckDataTable != null && __isset.deckDataTable) || forceIsSet) {
        field.Name = "deckDataTable";
        field.Type = TType.List;
        field.ID = 47;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, DeckDataTable.Count));
        foreach (DeckData item in DeckDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((FutureReleaseDataTable != null && __isset.futureReleaseDataTable) || forceIsSet) {
        field.Name = "futureReleaseDataTable";
        field.Type = TType.List;
        field.ID = 50;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, FutureReleaseDataTable.Count));
        foreach (FutureReleaseData item in FutureReleaseDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((CardSetDataTable != null && __isset.cardSetDataTable) || forceIsSet) {
        field.Name = "cardSetDataTable";
        field.Type = TType.List;
        field.ID = 51;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, CardSetDataTable.Count));
        foreach (CardSetData item in CardSetDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((SalvageConversionDataTable != null && __isset.salvageConversionDataTable) || forceIsSet) {
        field.Name = "salvageConversionDataTable";
        field.Type = TType.List;
        field.ID = 52;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, SalvageConversionDataTable.Count));
        foreach (SalvageConversionData item in SalvageConversionDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((PromotionDataTable != null && __isset.promotionDataTable) || forceIsSet) {
        field.Name = "promotionDataTable";
        field.Type = TType.List;
        field.ID = 53;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, PromotionDataTable.Count));
        foreach (PromotionData item in PromotionDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((BackendSalvageDataTable != null && __isset.backendSalvageDataTable) || forceIsSet) {
        field.Name = "backendSalvageDataTable";
        field.Type = TType.List;
        field.ID = 54;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, BackendSalvageDataTable.Count));
        foreach (BackendSalvageData item in BackendSalvageDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((StringListDataTable != null && __isset.stringListDataTable) || forceIsSet) {
        field.Name = "stringListDataTable";
        field.Type = TType.List;
        field.ID = 55;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, StringListDataTable.Count));
        foreach (StringListData item in StringListDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((this.FrontendSalvageData != null && __isset.frontendSalvageData) || forceIsSet) {
        field.Name = "frontendSalvageData";
        field.Type = TType.List;
        field.ID = 56;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, this.FrontendSalvageData.Count));
        foreach (FrontendSalvageData item in this.FrontendSalvageData)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((this.SalvageScheduleData != null && __isset.salvageScheduleData) || forceIsSet) {
        field.Name = "salvageScheduleData";
        field.Type = TType.List;
        field.ID = 57;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, this.SalvageScheduleData.Count));
        foreach (SalvageScheduleData item in this.SalvageScheduleData)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((this.CardSetGroupData != null && __isset.cardSetGroupData) || forceIsSet) {
        field.Name = "cardSetGroupData";
        field.Type = TType.List;
        field.ID = 58;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, this.CardSetGroupData.Count));
        foreach (CardSetGroupData item in this.CardSetGroupData)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((this.SplashScreenData != null && __isset.splashScreenData) || forceIsSet) {
        field.Name = "splashScreenData";
        field.Type = TType.List;
        field.ID = 59;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, this.SplashScreenData.Count));
        foreach (SplashScreenData item in this.SplashScreenData)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((EnumListDataTable != null && __isset.enumListDataTable) || forceIsSet) {
        field.Name = "enumListDataTable";
        field.Type = TType.List;
        field.ID = 60;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, EnumListDataTable.Count));
        foreach (EnumListData item in EnumListDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((TeamDisplayDataTable != null && __isset.teamDisplayDataTable) || forceIsSet) {
        field.Name = "teamDisplayDataTable";
        field.Type = TType.List;
        field.ID = 61;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, TeamDisplayDataTable.Count));
        foreach (TeamDisplayData item in TeamDisplayDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((this.ProfileCustomizationItemData != null && __isset.profileCustomizationItemData) || forceIsSet) {
        field.Name = "profileCustomizationItemData";
        field.Type = TType.List;
        field.ID = 62;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, this.ProfileCustomizationItemData.Count));
        foreach (ProfileCustomizationItemData item in this.ProfileCustomizationItemData)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((this.ProfileProgresssionRewardData != null && __isset.profileProgresssionRewardData) || forceIsSet) {
        field.Name = "profileProgresssionRewardData";
        field.Type = TType.List;
        field.ID = 63;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, this.ProfileProgresssionRewardData.Count));
        foreach (ProfileProgresssionRewardData item in this.ProfileProgresssionRewardData)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((AnimationCurveDataTable != null && __isset.animationCurveDataTable) || forceIsSet) {
        field.Name = "animationCurveDataTable";
        field.Type = TType.List;
        field.ID = 64;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, AnimationCurveDataTable.Count));
        foreach (AnimationCurveData item in AnimationCurveDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((DiscountPromotionDataTable != null && __isset.discountPromotionDataTable) || forceIsSet) {
        field.Name = "discountPromotionDataTable";
        field.Type = TType.List;
        field.ID = 65;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, DiscountPromotionDataTable.Count));
        foreach (DiscountPromotionData item in DiscountPromotionDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((SegmentDefinitionListDataTable != null && __isset.SegmentDefinitionListDataTable) || forceIsSet) {
        field.Name = "SegmentDefinitionListDataTable";
        field.Type = TType.List;
        field.ID = 66;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, SegmentDefinitionListDataTable.Count));
        foreach (SegmentDefinitionListData item in SegmentDefinitionListDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((VipPlanDataTable != null && __isset.VipPlanDataTable) || forceIsSet) {
        field.Name = "VipPlanDataTable";
        field.Type = TType.List;
        field.ID = 67;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, VipPlanDataTable.Count));
        foreach (VipPlanData item in VipPlanDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if ((VipTierDataTable != null && __isset.VipTierDataTable) || forceIsSet) {
        field.Name = "VipTierDataTable";
        field.Type = TType.List;
        field.ID = 68;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, VipTierDataTable.Count));
        foreach (VipTierData item in VipTierDataTable)
        {
          item.Write(oprot, false);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder sb = new StringBuilder("Components(");
      bool first = true;
      if (CardDataTable != null && __isset.cardDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("CardDataTable: ");
        sb.Append(CardDataTable);
      }
      if (StatsDataTable != null && __isset.statsDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("StatsDataTable: ");
        sb.Append(StatsDataTable);
      }
      if (ManaDataTable != null && __isset.manaDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ManaDataTable: ");
        sb.Append(ManaDataTable);
      }
      if (AbilityDataTable != null && __isset.abilityDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("AbilityDataTable: ");
        sb.Append(AbilityDataTable);
      }
      if (EvergreenDataTable != null && __isset.evergreenDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("EvergreenDataTable: ");
        sb.Append(EvergreenDataTable);
      }
      if (CardArtDataTable != null && __isset.cardArtDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("CardArtDataTable: ");
        sb.Append(CardArtDataTable);
      }
      if (BoosterProductDataTable != null && __isset.boosterProductDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("BoosterProductDataTable: ");
        sb.Append(BoosterProductDataTable);
      }
      if (DailyRewardsDataTable != null && __isset.dailyRewardsDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("DailyRewardsDataTable: ");
        sb.Append(DailyRewardsDataTable);
      }
      if (RewardDataTable != null && __isset.rewardDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("RewardDataTable: ");
        sb.Append(RewardDataTable);
      }
      if (BoxProductDataTable != null && __isset.boxProductDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("BoxProductDataTable: ");
        sb.Append(BoxProductDataTable);
      }
      if (RewardsDataTable != null && __isset.rewardsDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("RewardsDataTable: ");
        sb.Append(RewardsDataTable);
      }
      if (ProductCurrencyCostDataTable != null && __isset.productCurrencyCostDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ProductCurrencyCostDataTable: ");
        sb.Append(ProductCurrencyCostDataTable);
      }
      if (ProductIAPCostDataTable != null && __isset.productIAPCostDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ProductIAPCostDataTable: ");
        sb.Append(ProductIAPCostDataTable);
      }
      if (ProductStoreDataTable != null && __isset.productStoreDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ProductStoreDataTable: ");
        sb.Append(ProductStoreDataTable);
      }
      if (PlaneswalkerDataTable != null && __isset.planeswalkerDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("PlaneswalkerDataTable: ");
        sb.Append(PlaneswalkerDataTable);
      }
      if (EnvironmentDataTable != null && __isset.environmentDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("EnvironmentDataTable: ");
        sb.Append(EnvironmentDataTable);
      }
      if (PlaneDataTable != null && __isset.planeDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("PlaneDataTable: ");
        sb.Append(PlaneDataTable);
      }
      if (EncounterDataTable != null && __isset.encounterDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("EncounterDataTable: ");
        sb.Append(EncounterDataTable);
      }
      if (EncounterObjectiveDataTable != null && __isset.encounterObjectiveDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("EncounterObjectiveDataTable: ");
        sb.Append(EncounterObjectiveDataTable);
      }
      if (GameConfigurationDataTable != null && __isset.gameConfigurationDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("GameConfigurationDataTable: ");
        sb.Append(GameConfigurationDataTable);
      }
      if (EncounterSpecialRuleDataTable != null && __isset.encounterSpecialRuleDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("EncounterSpecialRuleDataTable: ");
        sb.Append(EncounterSpecialRuleDataTable);
      }
      if (EncounterTutorialEventDataTable != null && __isset.encounterTutorialEventDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("EncounterTutorialEventDataTable: ");
        sb.Append(EncounterTutorialEventDataTable);
      }
      if (GameEventDataTable != null && __isset.GameEventDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("GameEventDataTable: ");
        sb.Append(GameEventDataTable);
      }
      if (BotParameterDataTable != null && __isset.botParameterDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("BotParameterDataTable: ");
        sb.Append(BotParameterDataTable);
      }
      if (LevelProgressionDataTable != null && __isset.levelProgressionDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("LevelProgressionDataTable: ");
        sb.Append(LevelProgressionDataTable);
      }
      if (ProductCategoryDataTable != null && __isset.productCategoryDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ProductCategoryDataTable: ");
        sb.Append(ProductCategoryDataTable);
      }
      if (ActivityLogEntryDataTable != null && __isset.activityLogEntryDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ActivityLogEntryDataTable: ");
        sb.Append(ActivityLogEntryDataTable);
      }
      if (ActivityLogStaticWidgetsDataTable != null && __isset.activityLogStaticWidgetsDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ActivityLogStaticWidgetsDataTable: ");
        sb.Append(ActivityLogStaticWidgetsDataTable);
      }
      if (ActivityLogDailyRewardDataTable != null && __isset.activityLogDailyRewardDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ActivityLogDailyRewardDataTable: ");
        sb.Append(ActivityLogDailyRewardDataTable);
      }
      if (ActivityLogMessageDataTable != null && __isset.activityLogMessageDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ActivityLogMessageDataTable: ");
        sb.Append(ActivityLogMessageDataTable);
      }
      if (ActivityLogCustomPackDataTable != null && __isset.activityLogCustomPackDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ActivityLogCustomPackDataTable: ");
        sb.Append(ActivityLogCustomPackDataTable);
      }
      if (SeriesDataTable != null && __isset.seriesDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("SeriesDataTable: ");
        sb.Append(SeriesDataTable);
      }
      if (CardConversionDataTable != null && __isset.cardConversionDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("CardConversionDataTable: ");
        sb.Append(CardConversionDataTable);
      }
      if (TiersDataTable != null && __isset.tiersDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("TiersDataTable: ");
        sb.Append(TiersDataTable);
      }
      if (ElligibilityDataTable != null && __isset.elligibilityDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ElligibilityDataTable: ");
        sb.Append(ElligibilityDataTable);
      }
      if (OpponentDataTable != null && __isset.opponentDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("OpponentDataTable: ");
        sb.Append(OpponentDataTable);
      }
      if (FightingNodeDataTable != null && __isset.fightingNodeDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("FightingNodeDataTable: ");
        sb.Append(FightingNodeDataTable);
      }
      if (GuildIconDataTable != null && __isset.guildIconDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("GuildIconDataTable: ");
        sb.Append(GuildIconDataTable);
      }
      if (ChapterDataTable != null && __isset.chapterDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ChapterDataTable: ");
        sb.Append(ChapterDataTable);
      }
      if (FightingPointsDataTable != null && __isset.fightingPointsDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("FightingPointsDataTable: ");
        sb.Append(FightingPointsDataTable);
      }
      if (DeckDataTable != null && __isset.deckDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("DeckDataTable: ");
        sb.Append(DeckDataTable);
      }
      if (FutureReleaseDataTable != null && __isset.futureReleaseDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("FutureReleaseDataTable: ");
        sb.Append(FutureReleaseDataTable);
      }
      if (CardSetDataTable != null && __isset.cardSetDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("CardSetDataTable: ");
        sb.Append(CardSetDataTable);
      }
      if (SalvageConversionDataTable != null && __isset.salvageConversionDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("SalvageConversionDataTable: ");
        sb.Append(SalvageConversionDataTable);
      }
      if (PromotionDataTable != null && __isset.promotionDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("PromotionDataTable: ");
        sb.Append(PromotionDataTable);
      }
      if (BackendSalvageDataTable != null && __isset.backendSalvageDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("BackendSalvageDataTable: ");
        sb.Append(BackendSalvageDataTable);
      }
      if (StringListDataTable != null && __isset.stringListDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("StringListDataTable: ");
        sb.Append(StringListDataTable);
      }
      if (this.FrontendSalvageData != null && __isset.frontendSalvageData) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("FrontendSalvageData: ");
        sb.Append(this.FrontendSalvageData);
      }
      if (this.SalvageScheduleData != null && __isset.salvageScheduleData) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("SalvageScheduleData: ");
        sb.Append(this.SalvageScheduleData);
      }
      if (this.CardSetGroupData != null && __isset.cardSetGroupData) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("CardSetGroupData: ");
        sb.Append(this.CardSetGroupData);
      }
      if (this.SplashScreenData != null && __isset.splashScreenData) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("SplashScreenData: ");
        sb.Append(this.SplashScreenData);
      }
      if (EnumListDataTable != null && __isset.enumListDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("EnumListDataTable: ");
        sb.Append(EnumListDataTable);
      }
      if (TeamDisplayDataTable != null && __isset.teamDisplayDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("TeamDisplayDataTable: ");
        sb.Append(TeamDisplayDataTable);
      }
      if (this.ProfileCustomizationItemData != null && __isset.profileCustomizationItemData) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ProfileCustomizationItemData: ");
        sb.Append(this.ProfileCustomizationItemData);
      }
      if (this.ProfileProgresssionRewardData != null && __isset.profileProgresssionRewardData) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("ProfileProgresssionRewardData: ");
        sb.Append(this.ProfileProgresssionRewardData);
      }
      if (AnimationCurveDataTable != null && __isset.animationCurveDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("AnimationCurveDataTable: ");
        sb.Append(AnimationCurveDataTable);
      }
      if (DiscountPromotionDataTable != null && __isset.discountPromotionDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("DiscountPromotionDataTable: ");
        sb.Append(DiscountPromotionDataTable);
      }
      if (SegmentDefinitionListDataTable != null && __isset.SegmentDefinitionListDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("SegmentDefinitionListDataTable: ");
        sb.Append(SegmentDefinitionListDataTable);
      }
      if (VipPlanDataTable != null && __isset.VipPlanDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("VipPlanDataTable: ");
        sb.Append(VipPlanDataTable);
      }
      if (VipTierDataTable != null && __isset.VipTierDataTable) {
        if (!first)
          sb.Append(", ");
        first = false;
        sb.Append("VipTierDataTable: ");
        sb.Append(VipTierDataTable);
      }
      sb.Append(")");
      return sb.ToString();
    }

  }
}
