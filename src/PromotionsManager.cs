/*
 * Fetches the promotion database from the given locator; Initialized reports whether one was
 * found.
 */
using PRIDEREN.Data;

using UnityEngine;

public class PromotionsManager : MonoBehaviour {
	
	private IPromotionDatabase _database;
	
	public bool Initialized { get; private set; }
	
	public void Initialize(StaticDatabaseLocator locator) {
		
		_database = locator.Get<IPromotionDatabase>();
		
		Initialized = _database != null;
	}
}
