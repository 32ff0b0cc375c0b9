/*
 * Gathers the state of the guild screen. It holds references to the guild controller and its input
 * widgets, reads the player's currencies and the values the user typed or selected, and offers
 * helpers for rank textures and red error highlighting. On Start it selects StartingTab on the
 * controller's main tab view, so StartingTab must be set before Start to take effect. It then runs
 * LoadProducts, which fetches the edit-guild-token product. Until that request finishes,
 * GuildModificationCost reads 0.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Guilds;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;

public class GuildsContext : PresentationStateContext
{
	[SerializeField] private GuildController _controller;

	[SerializeField] private GameObject _root;

	[Header("Guild Creation/Modification"), Header("User Input")]
	[SerializeField] private Text _guildName;
	[SerializeField] private RawImage _guildIcon;
	[SerializeField] private Text _guildVisibility;

	[SerializeField] private GameObject _guildsViewGameObject;

	[Header("Error")] 
	public Color _errorInput = new Color(0.5f, 0, 0, 1); //dark red

	public float errorTime = 3;
	
	public int StartingTab { get; set; }
	
	public GameObject GuildsViewGameObject
	{
		get { return _guildsViewGameObject; }
	}
	
	public GameObject Root
	{
		get { return _root; }
	}

	public GuildController Controller
	{
		get { return _controller; }
	}

	public int CurrentPlayerSoftCurrency
	{
		get { return ApplicationContextProxy.UserProfile.Currency.Soft; }
	}

	public int CurrentPlayerHardCurrency
	{
		get { return ApplicationContextProxy.UserProfile.Currency.Hard; }
	}

	public string GuildNameUserInput
	{
		get { return _guildName.text; }
	}

	public bool GuildVisibilityUserInput
	{
		// True means private: the displayed label must equal the localized "Guilds_Private"
		// string, and any other label text reads as public.
		get { return _guildVisibility.text == Localization.GetString("Guilds_Private"); }
	}

	public string GuildIconUserInput
	{
		get { return _guildIcon.GetComponent<GuildIconSetter>().CurrentIconId; }
	}
	
	public int JoinGuildIdUserInput
	{
		get { return Controller.ProfileView.CurrentlyShownGuild.Id; }
	}
	
	public string SearchNameUserInput
	{
		get { return Controller.SearchView.SearchName.text; }
	}

	public static int GuildMaxNumberOfPlayers
	{
		// Read from the game configuration database under "guild_max_members" on every access.
		get { return ApplicationContextProxy.StaticDatabaseLocator.Get<PRIDEREN.Data.IGameConfigurationDatabase>().GetConfigurationValue<int>("guild_max_members"); }
	}
	
	/// <summary>
	/// Maps rank to a texture index by threshold. Rank 7 gives 0, 55 gives 1 and 999 gives 2. Rank
	/// 1001 or a null guild gives -1, and a rank of 0 or below falls into the first branch and
	/// gives 0.
	/// </summary>
	public static int GetGuildTopTextureIndex(Guild guild)
	{
		if (guild == null)
		{
			return -1;
		}
        
		if (guild.Rank <= 10)
		{
			return 0;
		}

		if (guild.Rank <= 100)
		{
			return 1;
		}

		if (guild.Rank <= 1000)
		{
			return 2;
		}

		return -1;
	}
	
	public Product EditGuildTokenProduct { get; private set; }

	private IEnumerator LoadProducts()
	{
		// Waits one frame before issuing the request.
		yield return null;

		var request = NetworkPurchaseService.GetEditGuildTokenProduct();
		// Once the nested coroutine ends, request.Current holds the last value the request
		// yielded, and its Payload is read as the product.
		yield return StartCoroutine(request);

		EditGuildTokenProduct = request.Current.Payload;
	}
	
	public int GuildModificationCost
	{
		get 
		{
			if(EditGuildTokenProduct == null)
			{
				return 0;
			}
			
			return EditGuildTokenProduct.HardCurrencyPrice;
		}
	}

	/// <summary>
	/// Starts the flash only when the field is empty and not already red. Without the second check,
	/// a repeat call mid-flash would save the red color as the one to restore.
	/// </summary>
	public void SetTextBackgroundAsRed(InputField field)
	{
		var text= field.text;
        
		if (string.IsNullOrEmpty(text) && field.colors.normalColor != _errorInput)
		{
			StartCoroutine(SetTextError(field, errorTime));
		}
	}
	
	/// <summary>
	/// ColorBlock is a struct, so it is copied, changed and assigned back. The original normal
	/// color is saved first and restored after `time` seconds.
	/// </summary>
	IEnumerator SetTextError(InputField field, float time)
	{
		Color color = field.colors.normalColor;
		var block = field.colors;
		block.normalColor = _errorInput;
		field.colors = block;
		yield return new WaitForSeconds(time);
		block = field.colors;
		block.normalColor = color;
		field.colors = block;
	}

	private IEnumerator Start()
	{
		_controller.MainPanelTabView.SetSelectedTab(StartingTab);
		yield return StartCoroutine(LoadProducts());
	}
}
