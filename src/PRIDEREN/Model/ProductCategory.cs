/*
 * Wraps a category entity and its ProductCategoryData component, exposing store display settings
 * with fallbacks for when that component is absent, and loading the category's Product objects
 * over the network. The constructor starts a coroutine that fetches each product ID in turn. Until
 * that finishes, ProductsLoaded is false and GetProducts returns a fresh empty list. IsAccessible
 * combines the loaded products with the user's claimable rewards, purchase history and the
 * category's date ranges to decide whether the category is available. Name and Description feed
 * GetLocalizedName and GetLocalizedDescription, which substitute LocalizedParams into the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorrorio.Core;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using System.Linq;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class ProductCategory
    {
        private Entity _entity;
        private ProductCategoryData _data;

        private List<Product> _products;
        private bool _productsLoaded;

        public ProductCategory(Entity entity)
        {
            _entity = entity;
            // GetComponent can give null here, so every accessor below tests _data and returns a
            // default instead of throwing.
            _data = _entity.GetComponent<ProductCategoryData>();
            _productsLoaded = false;
            // Loading starts at once and runs asynchronously. Callers must check ProductsLoaded,
            // because GetProducts hides the list until the whole loop has completed.
            CoroutineHelper.Instance.StartCoroutine(LoadProducts());
        }

        /// <summary>
        /// Requests run one after another: each GetProductById enumerator runs to completion as a
        /// nested coroutine before the next ID is requested, so _products keeps the order of
        /// ProductIds.
        /// </summary>
        IEnumerator LoadProducts()
        {
            _products = new List<Product>();
            foreach (string productId in ProductIds)
            {
                var request = NetworkPurchaseService.GetProductById(productId);
                yield return CoroutineHelper.Instance.StartCoroutine(request);
                // Once the nested coroutine has finished, request.Current holds the last value it
                // yielded, whose Payload is the product. A null payload is added as it is.
                Product currentProduct = request.Current.Payload;
                _products.Add(currentProduct);
            }
            // Set only after every ID has been fetched. An empty ID list marks the category loaded
            // on the first step.
            _productsLoaded = true;
        }

        public string Id
        {
            get { return _entity.Id; }
        }

        string Name
        {
            get
            {
                // A null or empty localized name falls back to the entity's own name rather than
                // to an empty string.
                if ((_data != null) && (string.IsNullOrEmpty(_data.LocalizedName) == false))
                {
                    return _data.LocalizedName;
                }
                else
                {
                    return _entity.Name;
                }
            }
        }

        string Description
        {
            get
            {
                if (_data != null)
                {
                    return _data.Description;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Caption
        {
            get
            {
                if (_data != null)
                {
                    return _data.Caption;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Background
        {
            get
            {
                if (_data != null)
                {
                    return _data.Background;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public Color BackgroundColor
        {
            get
            {
                if (_data != null)
                {
                    return _data.Color.ToColor();
                }
                else
                {
                    return Color.white;
                }
            }
        }

        public bool Purchasable
        {
            get
            {
                if (_data != null)
                {
                    return _data.Purchasable;
                }
                else
                {
                    return false;
                }
            }
        }

        public List<DateRange> Dates
        {
            get
            {
                if (_data != null)
                {
                    return _data.Dates;
                }
                else
                {
                    return new List<DateRange>();
                }
            }
        }

        public bool ForceHideTimer
        {
            get
            {
                if (_data != null)
                {
                    return _data.ForceHideTimer;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool DisplayTimerAsRotation
        {
            get
            {
                if (_data != null)
                {
                    return _data.DisplayTimerAsRotation;
                }
                else
                {
                    return false;
                }
            }
        }

        public string DisplayTimerFromSegment
        {
            get
            {
                if (_data != null)
                {
                    return _data.DisplayTimerFromSegment;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gives null, not an empty list, when data is missing, and both localized getters pass it
        /// on unchanged.
        /// </summary>
        public List<string> LocalizedParams
        {
            get
            {
                if (_data != null)
                {
                    return _data.LocalizedParams;
                }
                else
                {
                    return null;
                }
            }
        }

        public List<string> ProductIds
        {
            get
            {
                if (_data != null)
                {
                    // LoadProducts walks this list once, from the constructor, so IDs added
                    // afterwards are never fetched.
                    return _data.Productids;
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        public VaultTab GetVaultTab()
        {
            if (_data != null)
            {
                return _data.VaultTab;
            }
            else
            {
                // Without data, the category defaults to the Booster tab.
                return VaultTab.Booster;
            }
        }

        public bool ProductsLoaded
        {
            get
            {
                return _productsLoaded;
            }
        }

        public List<Product> GetProducts()
        {
            if (_productsLoaded)
            {
                return _products;
            }
            else
            {
                // A new empty list is returned while loading, so callers never see the list half
                // filled.
                return new List<Product>();
            }
        }

        /// <summary>
        /// The category is accessible if any product matches a claimable reward, or if it is
        /// purchasable, visible to the player's segment, inside its dates and not fully bought out.
        /// Before products load, all three loops see nothing, hasReachedMaxQuantity stays true and
        /// the result is false.
        /// </summary>
        public bool IsAccessible()
        {
            var infos = ApplicationContextProxy.UserProfile.Collection.GetClaimableRewards();

            bool hasClaimable = false;
            foreach (Product product in GetProducts())
            {
                if (infos.Any(info => info.StaticId == product.Id))
                {
                    hasClaimable = true;
                    break;
                }
            }

            bool isInProductDateRange = true;
            // Dates are checked only when Nicol.Bolas is false and at least one range exists.
            // Otherwise the date test passes.
            if (ApplicationContextProxy.Nicol.Bolas == false && Dates != null && Dates.Count > 0)
            {
                isInProductDateRange = NetworkTime.IsInDateRangeList(Dates);
            }

            // Starts true and is ANDed per product. Any product with no purchase record or no
            // positive MaxPurchase sets it false and stops the loop. For example, with MaxPurchase
            // 3 and purchases of 3 and 1, (3>=3) && (1>=3) gives false, so the category can still
            // be bought.
            bool hasReachedMaxQuantity = true;
            foreach (Product product in GetProducts())
            {
                PurchaseHistoryInfo purchase = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find(history => history.Id == product.Id);
                if (purchase != null && product.MaxPurchase > 0)
                {
                    hasReachedMaxQuantity &= (purchase.QuantityPurchased >= product.MaxPurchase);
                }
                else
                {
                    hasReachedMaxQuantity = false;
                    break;
                }
            }

            // One visible product is enough. A non-purchasable category never counts as visible,
            // though a claimable reward can still make it accessible.
            bool isCategorySegmentVisible = false;
            if (Purchasable)
            {
                foreach (var product in GetProducts())
                {
                    if (GameUtility.IsProductSegmentVisible(product))
                    {
                        isCategorySegmentVisible = true;
                        break;
                    }
                }
            }
            else
            {
                isCategorySegmentVisible = false;
            }

            // hasClaimable alone suffices; otherwise all three purchase conditions must hold.
            return (isCategorySegmentVisible && isInProductDateRange && !hasReachedMaxQuantity) || hasClaimable;
        }

        public string GetLocalizedName()
        {
            return DescriptionGenerator.ParseLocalizationVariables(Name, LocalizedParams);
        }

        public string GetLocalizedDescription()
        {
            return DescriptionGenerator.ParseLocalizationVariables(Description, LocalizedParams);
        }
    }
}
