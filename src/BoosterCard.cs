/*
 * Plain data holder for one card drawn from a booster, including what a duplicate pays out and an
 * optional nested list of results for a recap.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;

using UnityEngine;
using UnityEngine.UI;

public class BoosterCard
{
    public PRIDEREN.Model.Card Card { get; set; }
    public CollectionCard CollectionCard { get; set; }
    public bool IsNewCard { get; set; }

    public PRIDEREN.Data.CurrencyType DuplicateCurrency { get; set; }
    public int DuplicateCurrencyAmount { get; set; }

    public List<BoosterCard> RecapData { get; set; }
}
