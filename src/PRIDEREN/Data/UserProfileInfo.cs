/*
 * Holds one user profile record as 44 optional fields and moves it to and from a Thrift protocol
 * stream. Each public property setter stores its value and raises the matching flag in __isset,
 * and those flags, not the values, decide what Write sends and what ToString prints. Read walks
 * the incoming fields by numeric ID and routes each one through the same setters, so the flags
 * mark what arrived; nested structs and the segment-tag list go to their own Read methods. Write
 * emits the flagged fields in ascending ID order, with forceIsSet overriding the flags at this
 * level only. It ends with a stop marker, which is what tells Read the struct is over.
 */
namespace PRIDEREN.Data
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  /// <summary>
  /// Marked Serializable so serializers such as Unity's accept it; the Thrift wire format is
  /// handled separately by Read and Write below, which do not depend on this attribute.
  /// </summary>
  [Serializable]
  public class UserProfileInfo : TBase, TAbstractBase
  {
    /// <summary>
    /// Only _id, _token and _facebook carry SerializeField, so among the private fields these are
    /// the ones Unity's serializer keeps. Every other private field is filled only through Read or
    /// the property setters.
    /// </summary>
    [UnityEngine.SerializeField]
    private string _id;
    /// <summary>
    /// Value-type fields such as this start as false or zero, so the value alone cannot show
    /// whether it was ever received; __isset.valid records that separately.
    /// </summary>
    private bool _valid;
    [UnityEngine.SerializeField]
    private string _token;
    private CollectionInfo _collection;
    private CurrencyInfo _currency;
    private StatsInfo _stats;
    private ProgressionInfo _progression;
    /// <summary>
    /// _currentPlaneswalker and _currentDeck are plain strings (fields 8 and 33); nothing in this
    /// class checks them against any other data.
    /// </summary>
    private string _currentPlaneswalker;
    private bool _purchasedStarterPack;
    [UnityEngine.SerializeField]
    private FacebookInfo _facebook;

    /// <summary>
    /// The three auto-cast defaults are bools on the wire with IDs 11 to 13, and each is written
    /// whenever its own flag is set, even when its value is false.
    /// </summary>
    private bool _defaultAutoCastCreatures;
    private bool _defaultAutoCastSpells;
    private bool _defaultAutoCastSupports;

    private TutorialInfo _tutorials;
    private int _dailyRewardIndex;
    /// <summary>
    /// Carried as a Thrift I64 (field 16). Read accepts it only when the incoming field type is
    /// I64, so a sender using I32 for this ID would have it skipped.
    /// </summary>
    private long _dailyRewardLastClaimed;
    /// <summary>
    /// _maxPotions and _usedPotions are independent I32 fields (17 and 18); no code here relates
    /// one to the other or bounds either, so used may exceed max.
    /// </summary>
    private int _maxPotions;
    private int _usedPotions;
    private long _usedPotionsTimestamp;
    private string _username;
    /// <summary>
    /// The two auto-login flags (fields 21 and 22) are separate bools; nothing here stops both from
    /// being true at once.
    /// </summary>
    private bool _facebookAutoLogin;
    private bool _guestAutoLogin;
    private PurchaseHistory _purchaseHistory;

    /// <summary>
    /// The five color mastery counters occupy consecutive IDs 24 to 28 as I32 values, each with its
    /// own flag.
    /// </summary>
    private int _colorMasteryRed;
    private int _colorMasteryBlue;
    private int _colorMasteryGreen;
    private int _colorMasteryBlack;
    private int _colorMasteryWhite;
    private bool _tester;

    /// <summary>
    /// The three referral strings are fields 30 to 32. Each is independent and may be null, in
    /// which case Write and ToString leave it out even when flagged.
    /// </summary>
    private string _referralCode;
    private string _referrerId;
    private string _primaryReferrerId;

    private string _currentDeck;
    
    private int _rewardedInviteCount;
    private bool _cheater;
    private string _additionalInfo;

    private bool _acceptedAgreement;

    /// <summary>
    /// Stored as a double and sent with WriteDouble as field 38, unlike the I64 fields 16 and 19.
    /// </summary>
    private double _createdAt;

    /// <summary>
    /// Null until assigned or read. Read replaces it with a new list whenever field 39 arrives, so
    /// elements from an earlier list are never merged with new ones.
    /// </summary>
    private List<PlayerSegmentTagData> _playerSegmentTags;
    private PlayerCustomData _playerCustomData;
    /// <summary>
    /// _level, _xp_points and _start_level are fields 41 to 43, each an I32, with no relation
    /// enforced between them.
    /// </summary>
    private int _level;
    private int _xp_points;
    private int _start_level;
    private PlayerVipInfo _playerVipInfo;

    
    /// <summary>
    /// One presence flag per field, matching the properties name for name. As a struct its flags
    /// all start false, and a property setter is the only place in this class that raises one.
    /// Nothing here lowers a flag again, so clearing one is left to code that writes __isset
    /// directly.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool id;
      public bool valid;
      public bool token;
      public bool collection;
      public bool currency;
      public bool stats;
      public bool progression;
      public bool currentPlaneswalker;
      public bool purchasedStarterPack;
      public bool facebook;
      public bool defaultAutoCastCreatures;
      public bool defaultAutoCastSpells;
      public bool defaultAutoCastSupports;
      public bool tutorials;
      public bool dailyRewardIndex;
      public bool dailyRewardLastClaimed;
      public bool maxPotions;
      public bool usedPotions;
      public bool usedPotionsTimestamp;
      public bool username;
      public bool facebookAutoLogin;
      public bool guestAutoLogin;
      public bool purchaseHistory;
      public bool colorMasteryRed;
      public bool colorMasteryBlue;
      public bool colorMasteryGreen;
      public bool colorMasteryBlack;
      public bool colorMasteryWhite;
      public bool tester;
      public bool referralCode;
      public bool referrerId;
      public bool primaryReferrerId;
      public bool currentDeck;
      public bool rewardedInviteCount;
      public bool cheater;
      public bool additionalInfo;
      public bool acceptedAgreement;
      public bool createdAt;
      public bool playerSegmentTags;
      public bool playerCustomData;
      public bool level;
      public bool xp_points;
      public bool start_level;
      public bool playerVipInfo;
    }
    #region Constructor
    /// <summary>
    /// Leaves every flag false and every reference null, so writing a fresh instance without
    /// forceIsSet produces only the struct begin, the stop marker and the struct end.
    /// </summary>
    public UserProfileInfo()
    {
    }
    #endregion
    #region Properties
    /// <summary>
    /// Every property in this region has the same shape. The getter returns the backing field
    /// without consulting the flag, and the setter records presence before storing the value.
    /// </summary>
    public string Id
    {
      
      get
      {
        return _id;
      }
      // Assigning null still sets __isset.id. Write and ToString then skip the field anyway
      // because they also require a non-null value: after Id = null, Write evaluates (false &&
      // true) || false, so nothing is sent.
      set
      {
        __isset.id = true;
        this._id = value;
      }
    }

    /// <summary>
    /// For value types the flag is the only presence test: Valid = false marks the field set, and
    /// Write will then send an explicit false.
    /// </summary>
    public bool Valid
    {
      get
      {
        return _valid;
      }
      set
      {
        __isset.valid = true;
        this._valid = value;
      }
    }

    public string Token
    {
      get
      {
        return _token;
      }
      set
      {
        __isset.token = true;
        this._token = value;
      }
    }

    /// <summary>
    /// Read assigns a new instance through this setter before filling it, so the flag is already
    /// raised if the nested read throws partway through.
    /// </summary>
    public CollectionInfo Collection
    {
      get
      {
        return _collection;
      }
      set
      {
        __isset.collection = true;
        this._collection = value;
      }
    }

    public CurrencyInfo Currency
    {
      get
      {
        return _currency;
      }
      set
      {
        __isset.currency = true;
        this._currency = value;
      }
    }

    public StatsInfo Stats
    {
      get
      {
        return _stats;
      }
      set
      {
        __isset.stats = true;
        this._stats = value;
      }
    }

    public ProgressionInfo Progression
    {
      get
      {
        return _progression;
      }
      set
      {
        __isset.progression = true;
        this._progression = value;
      }
    }

    public string CurrentPlaneswalker
    {
      get
      {
        return _currentPlaneswalker;
      }
      set
      {
        __isset.currentPlaneswalker = true;
        this._currentPlaneswalker = value;
      }
    }

    public bool PurchasedStarterPack
    {
      get
      {
        return _purchasedStarterPack;
      }
      set
      {
        __isset.purchasedStarterPack = true;
        this._purchasedStarterPack = value;
      }
    }

    /// <summary>
    /// Because _facebook is also SerializeField-backed, Unity can restore it by setting the field
    /// directly. That bypasses this setter, so the flag then comes from the stored __isset rather
    /// than from this assignment.
    /// </summary>
    public FacebookInfo Facebook
    {
      get
      {
        return _facebook;
      }
      set
      {
        __isset.facebook = true;
        this._facebook = value;
      }
    }

    public bool DefaultAutoCastCreatures
    {
      get
      {
        return _defaultAutoCastCreatures;
      }
      set
      {
        __isset.defaultAutoCastCreatures = true;
        this._defaultAutoCastCreatures = value;
      }
    }

    public bool DefaultAutoCastSpells
    {
      get
      {
        return _defaultAutoCastSpells;
      }
      set
      {
        __isset.defaultAutoCastSpells = true;
        this._defaultAutoCastSpells = value;
      }
    }

    public bool DefaultAutoCastSupports
    {
      get
      {
        return _defaultAutoCastSupports;
      }
      set
      {
        __isset.defaultAutoCastSupports = true;
        this._defaultAutoCastSupports = value;
      }
    }

    public TutorialInfo Tutorials
    {
      get
      {
        return _tutorials;
      }
      set
      {
        __isset.tutorials = true;
        this._tutorials = value;
      }
    }

    /// <summary>
    /// Integer fields have no range check; any I32, including negatives, is accepted by Read and
    /// written back unchanged.
    /// </summary>
    public int DailyRewardIndex
    {
      get
      {
        return _dailyRewardIndex;
      }
      set
      {
        __isset.dailyRewardIndex = true;
        this._dailyRewardIndex = value;
      }
    }

    public long DailyRewardLastClaimed
    {
      get
      {
        return _dailyRewardLastClaimed;
      }
      set
      {
        __isset.dailyRewardLastClaimed = true;
        this._dailyRewardLastClaimed = value;
      }
    }

    public int MaxPotions
    {
      get
      {
        return _maxPotions;
      }
      set
      {
        __isset.maxPotions = true;
        this._maxPotions = value;
      }
    }

    public int UsedPotions
    {
      get
      {
        return _usedPotions;
      }
      set
      {
        __isset.usedPotions = true;
        this._usedPotions = value;
      }
    }

    public long UsedPotionsTimestamp
    {
      get
      {
        return _usedPotionsTimestamp;
      }
      set
      {
        __isset.usedPotionsTimestamp = true;
        this._usedPotionsTimestamp = value;
      }
    }

    public string Username
    {
      get
      {
        return _username;
      }
      set
      {
        __isset.username = true;
        this._username = value;
      }
    }

    public bool FacebookAutoLogin
    {
      get
      {
        return _facebookAutoLogin;
      }
      set
      {
        __isset.facebookAutoLogin = true;
        this._facebookAutoLogin = value;
      }
    }

    public bool GuestAutoLogin
    {
      get
      {
        return _guestAutoLogin;
      }
      set
      {
        __isset.guestAutoLogin = true;
        this._guestAutoLogin = value;
      }
    }

    /// <summary>
    /// Property and type share the name PurchaseHistory. Inside this class the simple name resolves
    /// to the type in new PurchaseHistory() and to the property where a value is expected.
    /// </summary>
    public PurchaseHistory PurchaseHistory
    {
      get
      {
        return _purchaseHistory;
      }
      set
      {
        __isset.purchaseHistory = true;
        this._purchaseHistory = value;
      }
    }

    public int ColorMasteryRed
    {
      get
      {
        return _colorMasteryRed;
      }
      set
      {
        __isset.colorMasteryRed = true;
        this._colorMasteryRed = value;
      }
    }

    public int ColorMasteryBlue
    {
      get
      {
        return _colorMasteryBlue;
      }
      set
      {
        __isset.colorMasteryBlue = true;
        this._colorMasteryBlue = value;
      }
    }

    public int ColorMasteryGreen
    {
      get
      {
        return _colorMasteryGreen;
      }
      set
      {
        __isset.colorMasteryGreen = true;
        this._colorMasteryGreen = value;
      }
    }

    public int ColorMasteryBlack
    {
      get
      {
        return _colorMasteryBlack;
      }
      set
      {
        __isset.colorMasteryBlack = true;
        this._colorMasteryBlack = value;
      }
    }

    public int ColorMasteryWhite
    {
      get
      {
        return _colorMasteryWhite;
      }
      set
      {
        __isset.colorMasteryWhite = true;
        this._colorMasteryWhite = value;
      }
    }

    public bool Tester
    {
      get
      {
        return _tester;
      }
      set
      {
        __isset.tester = true;
        this._tester = value;
      }
    }

    public string ReferralCode
    {
      get
      {
        return _referralCode;
      }
      set
      {
        __isset.referralCode = true;
        this._referralCode = value;
      }
    }

    public string ReferrerId
    {
      get
      {
        return _referrerId;
      }
      set
      {
        __isset.referrerId = true;
        this._referrerId = value;
      }
    }

    public string PrimaryReferrerId
    {
      get
      {
        return _primaryReferrerId;
      }
      set
      {
        __isset.primaryReferrerId = true;
        this._primaryReferrerId = value;
      }
    }

    public string CurrentDeck
    {
      get
      {
        return _currentDeck;
      }
      set
      {
        __isset.currentDeck = true;
        this._currentDeck = value;
      }
    }

    public int RewardedInviteCount
    {
      get
      {
        return _rewardedInviteCount;
      }
      set
      {
        __isset.rewardedInviteCount = true;
        this._rewardedInviteCount = value;
      }
    }

    public bool Cheater
    {
      get
      {
        return _cheater;
      }
      set
      {
        __isset.cheater = true;
        this._cheater = value;
      }
    }

    public string AdditionalInfo
    {
      get
      {
        return _additionalInfo;
      }
      set
      {
        __isset.additionalInfo = true;
        this._additionalInfo = value;
      }
    }

    public bool AcceptedAgreement
    {
      get
      {
        return _acceptedAgreement;
      }
      set
      {
        __isset.acceptedAgreement = true;
        this._acceptedAgreement = value;
      }
    }

    /// <summary>
    /// The flag lets a stored 0.0 be told apart from a value that was never received or assigned.
    /// </summary>
    public double CreatedAt
    {
      get
      {
        return _createdAt;
      }
      set
      {
        __isset.createdAt = true;
        this._createdAt = value;
      }
    }

    /// <summary>
    /// Stores the caller's list reference as is. Adding or removing elements later does not touch
    /// the flag, and Write serializes whatever the list holds at that moment, taking Count then.
    /// </summary>
    public List<PlayerSegmentTagData> PlayerSegmentTags
    {
      get
      {
        return _playerSegmentTags;
      }
      set
      {
        __isset.playerSegmentTags = true;
        this._playerSegmentTags = value;
      }
    }

    public PlayerCustomData PlayerCustomData
    {
      get
      {
        return _playerCustomData;
      }
      set
      {
        __isset.playerCustomData = true;
        this._playerCustomData = value;
      }
    }

    public int Level
    {
      get
      {
        return _level;
      }
      set
      {
        __isset.level = true;
        this._level = value;
      }
    }

    public int Xp_points
    {
      get
      {
        return _xp_points;
      }
      set
      {
        __isset.xp_points = true;
        this._xp_points = value;
      }
    }

    public int Start_level
    {
      get
      {
        return _start_level;
      }
      set
      {
        __isset.start_level = true;
        this._start_level = value;
      }
    }

    public PlayerVipInfo PlayerVipInfo
    {
      get
      {
        return _playerVipInfo;
      }
      set
      {
        __isset.playerVipInfo = true;
        this._playerVipInfo = value;
      }
    }
    #endregion
    /// <summary>
    /// Public, so callers can inspect or reset individual flags. Write and ToString read it
    /// directly, so clearing a flag suppresses that field even though its value is still stored.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Fills this instance from the protocol's current struct. Fields may arrive in any order and
    /// are matched by ID. Each is accepted only when its wire type matches the expected one;
    /// otherwise it is skipped, as is any unknown ID. Fields absent from the stream keep their
    /// prior values and flags, so reading into a used instance merges rather than replaces.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      // Pairs with ReadStructEnd at the bottom; the protocol uses the pair to track nesting when
      // this struct sits inside another one.
      iprot.ReadStructBegin();
      // There is no field count up front, so the loop relies entirely on the sender's stop marker
      // to end.
      while (true)
      {
        // Only the header's Type and ID are used below; the field name plays no part in matching.
        field = iprot.ReadFieldBegin();
        // The stop marker carries no payload, so the loop exits here without calling ReadFieldEnd.
        if (field.Type == TType.Stop) { 
          break;
        }
        // IDs 1 to 44 are fixed here and again in Write. Changing an ID on one side without the
        // other breaks round trips: the reader skips the field as unknown or as mistyped.
        switch (field.ID)
        {
          // Each case follows this pattern. On a type match, the value goes through the property
          // setter, which raises its flag. On a mismatch, TProtocolUtil.Skip consumes the value so
          // the next ReadFieldBegin starts at a field boundary.
          case 1:
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
            } else { 
              // Without this skip, the unread payload would be taken as the next field header and
              // the rest of the struct would be misread.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              Valid = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Token = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              // A fresh CollectionInfo is created before reading, so a second field 4 in the same
              // stream replaces the first rather than adding to it.
              Collection = new CollectionInfo();
              Collection.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              Currency = new CurrencyInfo();
              Currency.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              Stats = new StatsInfo();
              Stats.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              Progression = new ProgressionInfo();
              Progression.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.String) {
              CurrentPlaneswalker = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Bool) {
              PurchasedStarterPack = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              Facebook = new FacebookInfo();
              Facebook.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Bool) {
              DefaultAutoCastCreatures = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Bool) {
              DefaultAutoCastSpells = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Bool) {
              DefaultAutoCastSupports = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Struct) {
              Tutorials = new TutorialInfo();
              Tutorials.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            // Example: field 15 arriving as TType.I64 fails this test and is skipped;
            // DailyRewardIndex keeps whatever it held, with its flag unchanged.
            if (field.Type == TType.I32) {
              DailyRewardIndex = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I64) {
              DailyRewardLastClaimed = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              MaxPotions = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32) {
              UsedPotions = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I64) {
              UsedPotionsTimestamp = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.String) {
              Username = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Bool) {
              FacebookAutoLogin = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Bool) {
              GuestAutoLogin = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.Struct) {
              PurchaseHistory = new PurchaseHistory();
              PurchaseHistory.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.I32) {
              ColorMasteryRed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.I32) {
              ColorMasteryBlue = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.I32) {
              ColorMasteryGreen = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.I32) {
              ColorMasteryBlack = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.I32) {
              ColorMasteryWhite = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.Bool) {
              Tester = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.String) {
              ReferralCode = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.String) {
              ReferrerId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.String) {
              PrimaryReferrerId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == TType.String) {
              CurrentDeck = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 34:
            if (field.Type == TType.I32) {
              RewardedInviteCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 35:
            if (field.Type == TType.Bool) {
              Cheater = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 36:
            if (field.Type == TType.String) {
              AdditionalInfo = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 37:
            if (field.Type == TType.Bool) {
              AcceptedAgreement = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 38:
            // Field 38 is accepted only as Double; an integer-typed field 38 is skipped and
            // CreatedAt keeps its prior value.
            if (field.Type == TType.Double) {
              CreatedAt = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 39:
            // The list header supplies the element count. For a count of 0 the loop body never
            // runs, yet PlayerSegmentTags is still set to an empty list and flagged.
            if (field.Type == TType.List) {
              {
                PlayerSegmentTags = new List<PlayerSegmentTagData>();
                TList _list82 = iprot.ReadListBegin();
                for( int _i83 = 0; _i83 < _list82.Count; ++_i83)
                {
                  PlayerSegmentTagData _elem84;
                  // Each element is a new struct read in place and appended, so the list keeps the
                  // stream's order.
                  _elem84 = new PlayerSegmentTagData();
                  _elem84.Read(iprot);
                  PlayerSegmentTags.Add(_elem84);
                }
                // Closes the list before ReadFieldEnd; the two calls must come in this order to
                // keep the protocol's nesting state aligned.
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.Struct) {
              PlayerCustomData = new PlayerCustomData();
              PlayerCustomData.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 41:
            if (field.Type == TType.I32) {
              Level = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 42:
            if (field.Type == TType.I32) {
              Xp_points = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 43:
            if (field.Type == TType.I32) {
              Start_level = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 44:
            if (field.Type == TType.Struct) {
              PlayerVipInfo = new PlayerVipInfo();
              PlayerVipInfo.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs outside 1 to 44 land here and are skipped whole, including any nested structs or
          // lists they carry, so extra fields from a sender are ignored.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called for every field other than the stop marker, whether its value was read or
        // skipped.
        iprot.ReadFieldEnd();
      }
      // Closes the struct opened by ReadStructBegin once the stop marker has been seen.
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Serializes this instance as a Thrift struct. A field is emitted when its flag is set and,
    /// for strings, structs and the list, its value is non-null; forceIsSet makes the condition
    /// true for every field. Fields go out in ascending ID order. Example: with only Id = "abc" and
    /// Level = 0 set, the output is field 1 as a string, field 41 as I32 0, then the stop marker.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      // The struct name goes to the protocol, but Read on the other side matches fields by the
      // numeric IDs below, not by names.
      TStruct struc = new TStruct("UserProfileInfo");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Name, Type and ID are all overwritten before each
      // WriteFieldBegin, so nothing carries over from the previous field.
      TField field = new TField();
      // && binds tighter than ||, so this reads (Id != null && __isset.id) || forceIsSet.
      if (Id != null && __isset.id || forceIsSet) {
        field.Name = "id";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Id);
        oprot.WriteFieldEnd();
      }
      // Bools and numbers have no null check; a set flag alone sends the value, even when it is
      // false or 0.
      if (__isset.valid || forceIsSet) {
        field.Name = "valid";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Valid);
        oprot.WriteFieldEnd();
      }
      if (Token != null && __isset.token || forceIsSet) {
        field.Name = "token";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Token);
        oprot.WriteFieldEnd();
      }
      if (Collection != null && __isset.collection || forceIsSet) {
        field.Name = "collection";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        // Nested writes pass false, so forceIsSet on this call does not force the nested struct's
        // own fields; they follow their own flags.
        Collection.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (Currency != null && __isset.currency || forceIsSet) {
        field.Name = "currency";
        field.Type = TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        Currency.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (Stats != null && __isset.stats || forceIsSet) {
        field.Name = "stats";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        Stats.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (Progression != null && __isset.progression || forceIsSet) {
        field.Name = "progression";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        Progression.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (CurrentPlaneswalker != null && __isset.currentPlaneswalker || forceIsSet) {
        field.Name = "currentPlaneswalker";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CurrentPlaneswalker);
        oprot.WriteFieldEnd();
      }
      if (__isset.purchasedStarterPack || forceIsSet) {
        field.Name = "purchasedStarterPack";
        field.Type = TType.Bool;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(PurchasedStarterPack);
        oprot.WriteFieldEnd();
      }
      if (Facebook != null && __isset.facebook || forceIsSet) {
        field.Name = "facebook";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        Facebook.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (__isset.defaultAutoCastCreatures || forceIsSet) {
        field.Name = "defaultAutoCastCreatures";
        field.Type = TType.Bool;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(DefaultAutoCastCreatures);
        oprot.WriteFieldEnd();
      }
      if (__isset.defaultAutoCastSpells || forceIsSet) {
        field.Name = "defaultAutoCastSpells";
        field.Type = TType.Bool;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(DefaultAutoCastSpells);
        oprot.WriteFieldEnd();
      }
      if (__isset.defaultAutoCastSupports || forceIsSet) {
        field.Name = "defaultAutoCastSupports";
        field.Type = TType.Bool;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(DefaultAutoCastSupports);
        oprot.WriteFieldEnd();
      }
      if (Tutorials != null && __isset.tutorials || forceIsSet) {
        field.Name = "tutorials";
        field.Type = TType.Struct;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        Tutorials.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      // The Type written here must match what Read expects for the same ID (I32 for 15), or the
      // reader will skip the field as mistyped.
      if (__isset.dailyRewardIndex || forceIsSet) {
        field.Name = "dailyRewardIndex";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DailyRewardIndex);
        oprot.WriteFieldEnd();
      }
      if (__isset.dailyRewardLastClaimed || forceIsSet) {
        field.Name = "dailyRewardLastClaimed";
        field.Type = TType.I64;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(DailyRewardLastClaimed);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxPotions || forceIsSet) {
        field.Name = "maxPotions";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxPotions);
        oprot.WriteFieldEnd();
      }
      if (__isset.usedPotions || forceIsSet) {
        field.Name = "usedPotions";
        field.Type = TType.I32;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UsedPotions);
        oprot.WriteFieldEnd();
      }
      if (__isset.usedPotionsTimestamp || forceIsSet) {
        field.Name = "usedPotionsTimestamp";
        field.Type = TType.I64;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(UsedPotionsTimestamp);
        oprot.WriteFieldEnd();
      }
      if (Username != null && __isset.username || forceIsSet) {
        field.Name = "username";
        field.Type = TType.String;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Username);
        oprot.WriteFieldEnd();
      }
      if (__isset.facebookAutoLogin || forceIsSet) {
        field.Name = "facebookAutoLogin";
        field.Type = TType.Bool;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(FacebookAutoLogin);
        oprot.WriteFieldEnd();
      }
      if (__isset.guestAutoLogin || forceIsSet) {
        field.Name = "guestAutoLogin";
        field.Type = TType.Bool;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(GuestAutoLogin);
        oprot.WriteFieldEnd();
      }
      if (PurchaseHistory != null && __isset.purchaseHistory || forceIsSet) {
        field.Name = "purchaseHistory";
        field.Type = TType.Struct;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        PurchaseHistory.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (__isset.colorMasteryRed || forceIsSet) {
        field.Name = "colorMasteryRed";
        field.Type = TType.I32;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ColorMasteryRed);
        oprot.WriteFieldEnd();
      }
      if (__isset.colorMasteryBlue || forceIsSet) {
        field.Name = "colorMasteryBlue";
        field.Type = TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ColorMasteryBlue);
        oprot.WriteFieldEnd();
      }
      if (__isset.colorMasteryGreen || forceIsSet) {
        field.Name = "colorMasteryGreen";
        field.Type = TType.I32;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ColorMasteryGreen);
        oprot.WriteFieldEnd();
      }
      if (__isset.colorMasteryBlack || forceIsSet) {
        field.Name = "colorMasteryBlack";
        field.Type = TType.I32;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ColorMasteryBlack);
        oprot.WriteFieldEnd();
      }
      if (__isset.colorMasteryWhite || forceIsSet) {
        field.Name = "colorMasteryWhite";
        field.Type = TType.I32;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ColorMasteryWhite);
        oprot.WriteFieldEnd();
      }
      if (__isset.tester || forceIsSet) {
        field.Name = "tester";
        field.Type = TType.Bool;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Tester);
        oprot.WriteFieldEnd();
      }
      if (ReferralCode != null && __isset.referralCode || forceIsSet) {
        field.Name = "referralCode";
        field.Type = TType.String;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ReferralCode);
        oprot.WriteFieldEnd();
      }
      if (ReferrerId != null && __isset.referrerId || forceIsSet) {
        field.Name = "referrerId";
        field.Type = TType.String;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ReferrerId);
        oprot.WriteFieldEnd();
      }
      if (PrimaryReferrerId != null && __isset.primaryReferrerId || forceIsSet) {
        field.Name = "primaryReferrerId";
        field.Type = TType.String;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PrimaryReferrerId);
        oprot.WriteFieldEnd();
      }
      if (CurrentDeck != null && __isset.currentDeck || forceIsSet) {
        field.Name = "currentDeck";
        field.Type = TType.String;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CurrentDeck);
        oprot.WriteFieldEnd();
      }
      if (__isset.rewardedInviteCount || forceIsSet) {
        field.Name = "rewardedInviteCount";
        field.Type = TType.I32;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RewardedInviteCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.cheater || forceIsSet) {
        field.Name = "cheater";
        field.Type = TType.Bool;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Cheater);
        oprot.WriteFieldEnd();
      }
      if (AdditionalInfo != null && __isset.additionalInfo || forceIsSet) {
        field.Name = "additionalInfo";
        field.Type = TType.String;
        field.ID = 36;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AdditionalInfo);
        oprot.WriteFieldEnd();
      }
      if (__isset.acceptedAgreement || forceIsSet) {
        field.Name = "acceptedAgreement";
        field.Type = TType.Bool;
        field.ID = 37;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(AcceptedAgreement);
        oprot.WriteFieldEnd();
      }
      if (__isset.createdAt || forceIsSet) {
        field.Name = "createdAt";
        field.Type = TType.Double;
        field.ID = 38;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(CreatedAt);
        oprot.WriteFieldEnd();
      }
      // The list is sent only when non-null and flagged; an empty but flagged list is still sent,
      // as a header with count 0 and no elements.
      if (PlayerSegmentTags != null && __isset.playerSegmentTags || forceIsSet) {
        field.Name = "playerSegmentTags";
        field.Type = TType.List;
        field.ID = 39;
        oprot.WriteFieldBegin(field);
        {
          // The header declares Struct elements and the current Count. The foreach then writes
          // exactly that many, which Read relies on because it loops by the header count.
          oprot.WriteListBegin(new TList(TType.Struct, PlayerSegmentTags.Count));
          foreach (PlayerSegmentTagData _iter85 in PlayerSegmentTags)
          {
            // Each element is written with forceIsSet false, the same as the other nested structs.
            _iter85.Write(oprot, false);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PlayerCustomData != null && __isset.playerCustomData || forceIsSet) {
        field.Name = "playerCustomData";
        field.Type = TType.Struct;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        PlayerCustomData.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (__isset.level || forceIsSet) {
        field.Name = "level";
        field.Type = TType.I32;
        field.ID = 41;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Level);
        oprot.WriteFieldEnd();
      }
      if (__isset.xp_points || forceIsSet) {
        field.Name = "xp_points";
        field.Type = TType.I32;
        field.ID = 42;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Xp_points);
        oprot.WriteFieldEnd();
      }
      if (__isset.start_level || forceIsSet) {
        field.Name = "start_level";
        field.Type = TType.I32;
        field.ID = 43;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Start_level);
        oprot.WriteFieldEnd();
      }
      // Last field in ID order. A field added after it needs a matching case in Read, a flag in
      // Isset and a block in ToString, or it will not round-trip or print.
      if (PlayerVipInfo != null && __isset.playerVipInfo || forceIsSet) {
        field.Name = "playerVipInfo";
        field.Type = TType.Struct;
        field.ID = 44;
        oprot.WriteFieldBegin(field);
        PlayerVipInfo.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends Read's loop on the receiving side; without it the reader
      // would treat the following bytes as more fields.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Builds a debug string listing only the fields Write would send without forceIsSet: flagged,
    /// and non-null for reference types. Example: with only Id = "abc" and Level = 0 set, it
    /// returns UserProfileInfo(Id: abc, Level: 0); a fresh instance gives UserProfileInfo().
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("UserProfileInfo(");
      // __first suppresses the separator before the first printed field, so entries are joined by
      // ", " with no leading comma, whichever fields happen to be set.
      bool __first = true;
      // Strings are appended as they are, without quotes or escaping.
      if (Id != null && __isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.valid) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Valid: ");
        // StringBuilder.Append(bool) writes True or False.
        __sb.Append(Valid);
      }
      if (Token != null && __isset.token) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Token: ");
        __sb.Append(Token);
      }
      if (Collection != null && __isset.collection) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Collection: ");
        // Nested structs contribute whatever their own ToString returns.
        __sb.Append(Collection== null ? "<null>" : Collection.ToString());
      }
      if (Currency != null && __isset.currency) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Currency: ");
        __sb.Append(Currency== null ? "<null>" : Currency.ToString());
      }
      if (Stats != null && __isset.stats) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Stats: ");
        __sb.Append(Stats== null ? "<null>" : Stats.ToString());
      }
      if (Progression != null && __isset.progression) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Progression: ");
        __sb.Append(Progression== null ? "<null>" : Progression.ToString());
      }
      if (CurrentPlaneswalker != null && __isset.currentPlaneswalker) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentPlaneswalker: ");
        __sb.Append(CurrentPlaneswalker);
      }
      if (__isset.purchasedStarterPack) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchasedStarterPack: ");
        __sb.Append(PurchasedStarterPack);
      }
      if (Facebook != null && __isset.facebook) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Facebook: ");
        __sb.Append(Facebook== null ? "<null>" : Facebook.ToString());
      }
      if (__isset.defaultAutoCastCreatures) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DefaultAutoCastCreatures: ");
        __sb.Append(DefaultAutoCastCreatures);
      }
      if (__isset.defaultAutoCastSpells) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DefaultAutoCastSpells: ");
        __sb.Append(DefaultAutoCastSpells);
      }
      if (__isset.defaultAutoCastSupports) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DefaultAutoCastSupports: ");
        __sb.Append(DefaultAutoCastSupports);
      }
      if (Tutorials != null && __isset.tutorials) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Tutorials: ");
        __sb.Append(Tutorials== null ? "<null>" : Tutorials.ToString());
      }
      if (__isset.dailyRewardIndex) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DailyRewardIndex: ");
        __sb.Append(DailyRewardIndex);
      }
      if (__isset.dailyRewardLastClaimed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DailyRewardLastClaimed: ");
        __sb.Append(DailyRewardLastClaimed);
      }
      if (__isset.maxPotions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxPotions: ");
        __sb.Append(MaxPotions);
      }
      if (__isset.usedPotions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UsedPotions: ");
        __sb.Append(UsedPotions);
      }
      if (__isset.usedPotionsTimestamp) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UsedPotionsTimestamp: ");
        __sb.Append(UsedPotionsTimestamp);
      }
      if (Username != null && __isset.username) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Username: ");
        __sb.Append(Username);
      }
      if (__isset.facebookAutoLogin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FacebookAutoLogin: ");
        __sb.Append(FacebookAutoLogin);
      }
      if (__isset.guestAutoLogin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GuestAutoLogin: ");
        __sb.Append(GuestAutoLogin);
      }
      if (PurchaseHistory != null && __isset.purchaseHistory) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchaseHistory: ");
        __sb.Append(PurchaseHistory== null ? "<null>" : PurchaseHistory.ToString());
      }
      if (__isset.colorMasteryRed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ColorMasteryRed: ");
        __sb.Append(ColorMasteryRed);
      }
      if (__isset.colorMasteryBlue) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ColorMasteryBlue: ");
        __sb.Append(ColorMasteryBlue);
      }
      if (__isset.colorMasteryGreen) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ColorMasteryGreen: ");
        __sb.Append(ColorMasteryGreen);
      }
      if (__isset.colorMasteryBlack) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ColorMasteryBlack: ");
        __sb.Append(ColorMasteryBlack);
      }
      if (__isset.colorMasteryWhite) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ColorMasteryWhite: ");
        __sb.Append(ColorMasteryWhite);
      }
      if (__isset.tester) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Tester: ");
        __sb.Append(Tester);
      }
      if (ReferralCode != null && __isset.referralCode) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReferralCode: ");
        __sb.Append(ReferralCode);
      }
      if (ReferrerId != null && __isset.referrerId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReferrerId: ");
        __sb.Append(ReferrerId);
      }
      if (PrimaryReferrerId != null && __isset.primaryReferrerId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PrimaryReferrerId: ");
        __sb.Append(PrimaryReferrerId);
      }
      if (CurrentDeck != null && __isset.currentDeck) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrentDeck: ");
        __sb.Append(CurrentDeck);
      }
      if (__isset.rewardedInviteCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RewardedInviteCount: ");
        __sb.Append(RewardedInviteCount);
      }
      if (__isset.cheater) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Cheater: ");
        __sb.Append(Cheater);
      }
      if (AdditionalInfo != null && __isset.additionalInfo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AdditionalInfo: ");
        __sb.Append(AdditionalInfo);
      }
      if (__isset.acceptedAgreement) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AcceptedAgreement: ");
        __sb.Append(AcceptedAgreement);
      }
      if (__isset.createdAt) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CreatedAt: ");
        // Appended through the double overload, so the text follows the current culture's number
        // format.
        __sb.Append(CreatedAt);
      }
      if (PlayerSegmentTags != null && __isset.playerSegmentTags) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerSegmentTags: ");
        __sb.Append(PlayerSegmentTags);
      }
      if (PlayerCustomData != null && __isset.playerCustomData) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCustomData: ");
        __sb.Append(PlayerCustomData);
      }
      if (__isset.level) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Level: ");
        __sb.Append(Level);
      }
      if (__isset.xp_points) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Xp_points: ");
        __sb.Append(Xp_points);
      }
      if (__isset.start_level) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Start_level: ");
        __sb.Append(Start_level);
      }
      if (PlayerVipInfo != null && __isset.playerVipInfo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerVipInfo: ");
        __sb.Append(PlayerVipInfo);
      }
      // The closing parenthesis is added even when no field was printed.
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
