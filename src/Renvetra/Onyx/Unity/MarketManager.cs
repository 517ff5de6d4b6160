/*
 * Front end for market features: it shows and hides one market panel, creates inventory and shop
 * objects, and sends three currency requests. Each request method follows the same steps. It
 * builds the request and attaches an OnComplete handler that logs success or the error code and
 * then forwards the response to the optional callback. Only after that does it send the request
 * with the game id, user id, secret key, session id and token read from OnyxManager.Instance. Both
 * ids are parsed as longs, so the user profile must be loaded and numeric, or the call throws
 * before anything is sent.
 */
using System;
using Renvetra.Onyx.Central.Core.Requests.Central.Market;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Market.Core.Responses;
using Renvetra.Onyx.Unity.Object;
using UnityEngine;

namespace Renvetra.Onyx.Unity
{
    public class MarketManager
    {
        /// <summary>
        /// Loaded once on the first ShowMarketUI and reused after that.
        /// </summary>
        private GameObject _marketPanelPrefab;
        /// <summary>
        /// The one live panel, or null when none is shown.
        /// </summary>
        private GameObject _marketPanelInstance;

        public MarketManager()
        {

        }

        public void ShowMarketUI()
        {
            if (_marketPanelPrefab == null)
            {
                // Resources.Load returns null when nothing exists at this path, and the
                // Instantiate below then throws.
                _marketPanelPrefab = Resources.Load<GameObject>("Market/Market UI");
            }
            // A panel still shown is kept, so HideMarketUI always reaches the only one.
            if (_marketPanelInstance == null)
            {
                _marketPanelInstance = GameObject.Instantiate(_marketPanelPrefab);
            }
        }

        public void HideMarketUI()
        {
            if (_marketPanelInstance != null)
            {
                // Nulling the field after Destroy lets the next ShowMarketUI build a new panel.
                GameObject.Destroy(_marketPanelInstance.gameObject);
                _marketPanelInstance = null;
            }
        }

        /// <summary>
        /// Returns a new, empty collection, and the caller loads its contents.
        /// </summary>
        public UserInventoryCollection CreateInventory()
        {
            return new UserInventoryCollection();
        }

        /// <summary>
        /// Returns a new shop object for the caller to fill.
        /// </summary>
        public RegShopObject CreateRegShop()
        {
            return new RegShopObject();
        }
        
        /// <summary>
        /// Sends no currency arguments; the request carries only the caller's identity and
        /// credentials.
        /// </summary>
        public void RegisterNewUserCurrency(Action<ServerResponseMessage> callback)
        {
            var request = new RegisterNewUserCurrencyRequest();
            request.OnComplete += delegate (ServerResponseMessage response)
            {
                if (response.ErrorCode == 0)
                {
                    Debug.Log("Register new user currency success");
                }
                else
                {
                    Debug.Log(string.Format("Register new user currency failed: {0}", response.ErrorCode));
                }

                // The callback is optional; the response is passed on whether or not ErrorCode is
                // 0.
                if (callback != null)
                {
                    callback(response);
                }
            };

            var manager = Renvetra.Onyx.Unity.OnyxManager.Instance;
            // long.Parse throws FormatException if GameId or UserId is not numeric, and then the
            // callback never runs.
            request.SendRequest(    long.Parse(manager.GameId),
                                    long.Parse(manager.User.Profile.UserId),
                                    Core.Config.SecretKey,
                                    manager.SessionId,
                                    manager._tokenStr
            );
        }
        
        /// <summary>
        /// The handler gets a UserCurrencyValueResponse but hands it to the callback as
        /// ServerResponseMessage, so callers must cast it to read NewCurrencyValue.
        /// </summary>
        public void SpendCurrencyValue(string currencyAliasId, long currencyValue, Action<ServerResponseMessage> callback)
        {
            var request = new SpendCurrencyValueRequest();
            request.OnComplete += delegate (UserCurrencyValueResponse response)
            {
                if (response.ErrorCode == 0)
                {
                    Debug.Log("Spend currency success");
                }
                else
                {
                    Debug.Log(string.Format("Spend currency failed: {0}", response.ErrorCode));
                }
                
                if (callback != null)
                {
                    callback(response);
                }
            };

            var manager = Renvetra.Onyx.Unity.OnyxManager.Instance;
            // The currency alias and amount follow the credentials in this argument order.
            request.SendRequest(    long.Parse(manager.GameId),
                                    long.Parse(manager.User.Profile.UserId),
                                    Core.Config.SecretKey,
                                    manager.SessionId,
                                    manager._tokenStr,
                                    currencyAliasId,
                                    currencyValue
            );
        }

        /// <summary>
        /// Unlike SpendCurrencyValue, the callback here receives the typed response, so
        /// NewCurrencyValue is directly readable.
        /// </summary>
        public void GetCurrencyValue(string currencyAliasId, Action<UserCurrencyValueResponse> callback)
        {
            var request = new GetCurrencyValueRequest();
            request.OnComplete += delegate (UserCurrencyValueResponse response)
            {
                if (response.ErrorCode == 0)
                {
                    Debug.Log("Get currency success");
                }
                else
                {
                    Debug.Log(string.Format("Get currency failed: {0}", response.ErrorCode));
                }
                
                if (callback != null)
                {
                    callback(response);
                }
            };

            var manager = Renvetra.Onyx.Unity.OnyxManager.Instance;
            request.SendRequest(    long.Parse(manager.GameId),
                                    long.Parse(manager.User.Profile.UserId),
                                    Core.Config.SecretKey,
                                    manager.SessionId,
                                    manager._tokenStr,
                                    currencyAliasId
            );
        }
        
    }
}
