using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Login.Core.Responses;
using Renvetra.Onyx.Central.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Voucher;

/// <summary>
/// Signs the player in through Facebook and the platform, keeps the player's voucher history and
/// claims voucher codes. Sits beside GameController; CardUnlocker and MiniGameController use it as
/// their serviceManager.
/// </summary>
public class AuthenticationController : MonoBehaviour
{
    public OnyxManager Onyx;
    public GameObject LoginPopup;

    /// <summary>
    /// Raised with the response of each voucher claim. After a successful claim the history has
    /// already been reloaded, so the handlers can read the new unlock at once.
    /// </summary>
    public Action<ServerResponseMessage> onyxResponses;

    /// <summary>
    /// Callers add a handler, then call ReloadVoucherHistory to run it on the server's current
    /// history, or invoke it to run it at once on the history held (reloaded at login and after
    /// each successful claim); the first one, added in Awake, applies it to StaticVars.
    /// </summary>
    public Action GetVoucherHistory;

    private List<VoucherHistoryData> _voucherHistory = new List<VoucherHistoryData>();

    void Awake()
    {
        GetVoucherHistory += ApplyVoucherHistory;
    }

    /// <summary>
    /// Facebook sign-in first, then the platform login with the Facebook token. Any failure opens
    /// the login popup, whose button calls this again.
    /// </summary>
    public void Login()
    {
        if (FB.IsInitialized)
        {
            LogInWithFacebook();
        }
        else
        {
            FB.Init(() =>
            {
                if (FB.IsInitialized)
                {
                    LogInWithFacebook();
                }
                else
                {
                    Debug.Log("Facebook could not be initialized");
                    ShowLoginPopup();
                }
            });
        }
    }

    /// <summary>
    /// Loads the player's voucher history from the server, then runs the GetVoucherHistory handlers.
    /// </summary>
    public void ReloadVoucherHistory()
    {
        LoadVoucherHistory(() => GetVoucherHistory());
    }

    public void ToggleLoginPopup()
    {
        LoginPopup.SetActive(!LoginPopup.activeSelf);
    }

    /// <summary>
    /// On success the history is reloaded before onyxResponses is raised; an error is raised at
    /// once.
    /// </summary>
    public void ClaimVoucher(string code)
    {
        ClaimVoucherRequest request = new ClaimVoucherRequest();
        request.OnComplete += (ServerResponseMessage claimResponse) =>
        {
            if (claimResponse.ErrorCode == 0)
            {
                LoadVoucherHistory(() => RaiseOnyxResponse(claimResponse));
            }
            else
            {
                RaiseOnyxResponse(claimResponse);
            }
        };
        request.SendRequest(
            long.Parse(Onyx.GameId),
            long.Parse(Onyx.User.Profile.UserId),
            Onyx._apiKey,
            Onyx.SessionId,
            Onyx._tokenStr,
            code);
    }

    public void AchievementSubmitProgress(int achievementId, int progress)
    {
        Onyx.Achievement.SendProgress(achievementId.ToString(), progress, null);
    }

    private void LogInWithFacebook()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, OnFacebookLogin);
    }

    private void OnFacebookLogin(ILoginResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || result.AccessToken == null)
        {
            Debug.Log("Facebook login failed: " + (result.Cancelled ? "cancelled" : result.Error));
            ShowLoginPopup();
            return;
        }

        Onyx.LoginFacebook(result.AccessToken.UserId, result.AccessToken.TokenString, OnPlatformLogin);
    }

    private void OnPlatformLogin(FbLoginResponseMessage response)
    {
        if (response.ErrorCode == 0)
        {
            StaticVars.IsAlreadyLoggedIn = true;
            if (LoginPopup.activeSelf)
            {
                ToggleLoginPopup();
            }

            // The handlers run once the history is stored, so cards waiting on a redemption are
            // released with the player's unlocks applied.
            ReloadVoucherHistory();
        }
        else
        {
            Debug.Log("Platform login failed: " + response.ErrorCode);
            ShowLoginPopup();
        }
    }

    private void ShowLoginPopup()
    {
        if (!LoginPopup.activeSelf)
        {
            ToggleLoginPopup();
        }
    }

    /// <summary>
    /// A failed load keeps the history held so far; onStored runs either way, so nothing waiting on
    /// it is left hanging.
    /// </summary>
    private void LoadVoucherHistory(Action onStored)
    {
        GetVoucherHistoryRequest request = new GetVoucherHistoryRequest();
        request.OnComplete += (ServerResponseVoucherHistoryMessage response) =>
        {
            if (response.ErrorCode == 0 && response.MultiData != null)
            {
                _voucherHistory = new List<VoucherHistoryData>(response.MultiData);
            }
            else
            {
                Debug.Log("Voucher history load failed: " + response.ErrorCode);
            }

            onStored();
        };
        request.SendRequest(
            long.Parse(Onyx.GameId),
            long.Parse(Onyx.User.Profile.UserId),
            Onyx._apiKey,
            Onyx.SessionId,
            Onyx._tokenStr);
    }

    private void RaiseOnyxResponse(ServerResponseMessage response)
    {
        if (onyxResponses != null)
        {
            onyxResponses(response);
        }
    }

    /// <summary>
    /// Unlocks every pack the player has claimed, marks the history as loaded and ends the
    /// redemption that CardUnlocker waits on.
    /// </summary>
    private void ApplyVoucherHistory()
    {
        for (int i = 0; i < _voucherHistory.Count; i++)
        {
            int pack = _voucherHistory[i].CardPackageId;

            // Packs outside the unlock table belong to no card of this build.
            if (pack >= 0 && pack < StaticVars.CardUnlockStatus.Length)
            {
                StaticVars.CardUnlockStatus[pack] = true;
            }
        }

        StaticVars.VoucherHistoryLoaded = true;
        StaticVars.isTryingToRedeem = false;
        StaticVars.SaveToPlayerPrefs();
    }
}
