/*
 * Builds a display name and a promotional image URL for a reward by looking up its ProductId in
 * the static database that matches its RewardType. The lookup happens once, in the constructor.
 * Name and PromotionalImageUrl then return the stored values, while RewardType and Amount read
 * through to the RewardData. Reward types that the switch does not handle leave both values null.
 */
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Utilities;


namespace PRIDEREN.Model
{
	public class Reward
	{
		private RewardData _data;
		private string _name;
		private string _promotionalImageUrl;

		public Reward(RewardData data)
        {
			_data = data;

			switch(data.RewardType)
            {
				// The name comes from the planeswalker entity. A missing planeswalker leaves both
				// values null, a missing PlaneswalkerData leaves the image null, and missing Art
				// gives an empty image string.
				case RewardType.Planeswalker:
					{
						var planeswalker = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(data.ProductId);
						if (planeswalker != null)
						{
							var planeswalkerData = planeswalker.GetComponent<PlaneswalkerData>();
							_name = planeswalker.Name;
							if (planeswalkerData != null)
							{
								_promotionalImageUrl = (planeswalkerData.Art != null) ? planeswalkerData.Art.PromotionalImageUrl : string.Empty;
							}
						}
					}
					break;

				case RewardType.ClaimableReward:
					{
						var claimableReward = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(data.ProductId);
                        // A missing product or missing store data leaves the name and image
                        // null instead of throwing.
                        var productStoreData = (claimableReward != null) ? claimableReward.GetComponent<ProductStoreData>() : null;
                        if (productStoreData != null)
                        {
                            _name = Lorrorio.Localization.Localization.GetString(productStoreData.NameLocKey);
							// Claimable rewards and boxes use the same fixed image URL rather than
							// one taken from their data.
							_promotionalImageUrl = "https://game-content.example/messages/eeee28f3879448c84103ba7695e730a6";
                        }
					}
					break;

				// The box's Name is treated as a localization key and resolved to display text.
				case RewardType.BoxProduct:
					{
						var boxItem = ApplicationContextProxy.StaticDatabaseLocator.Get<IBoxDatabase>().GetBox(data.ProductId);
                        _name = Lorrorio.Localization.Localization.GetString(boxItem.Name);
						_promotionalImageUrl = "https://game-content.example/messages/eeee28f3879448c84103ba7695e730a6";
					}
					break;

				case RewardType.UniqueCard:
					{
						var uniqueCard = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(data.ProductId);
						if (uniqueCard != null)
						{
							var cardData = uniqueCard.GetComponent<CardData>();
							// The card title goes through GenerateLocKeyTitle. A missing CardData
							// or CardArtData gives an empty string rather than null, while a
							// missing card leaves both values null.
							_name = (cardData != null) ? DescriptionGenerator.GenerateLocKeyTitle(cardData.Title) : string.Empty;
							var cardArtData = uniqueCard.GetComponent<CardArtData>();
							_promotionalImageUrl = (cardArtData != null) ? cardArtData.PromotionalImageUrl : string.Empty;
						}
					}
					break;
			}
		}

		public string Name
		{
			get { return _name; }
		}

		public string PromotionalImageUrl
		{
			get { return _promotionalImageUrl; }
		}

		public RewardType RewardType
		{
			get { return _data.RewardType; }
		}

		public int Amount
		{
			get { return _data.Amount; }
		}
	}
}
