/*
 * Gates a card package behind a voucher code. Tapping the item opens the content at once if it is
 * already unlocked. Otherwise it shows a loading popup and reloads the user's voucher history,
 * then either opens the content or asks for a code. A submitted code is claimed through the
 * AuthenticationController. On success the success popup shows and the history is checked again;
 * on failure an error message shows and the input reopens. ResultPopup is used by position (0 on
 * success, 1 while waiting, 2 for error text), and each network wait is guarded by a 15-second
 * timeout coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Renvetra.Onyx.Core.Messages.Responses;

/// <summary>
/// Guarantees a GameObjectProperty on the same object, so the GetComponent call in Start always
/// finds one.
/// </summary>
[RequireComponent(typeof(GameObjectProperty))]
public class CardUnlocker : MonoBehaviour {

    /// <summary>
    /// Supplies the authentication state, the history reload, the voucher claim and the login
    /// popup; the handlers here attach to its GetVoucherHistory and onyxResponses delegates.
    /// </summary>
    public AuthenticationController serviceManager;
    /// <summary>
    /// Replaced in Start by the GameObjectProperty on this object, so a value assigned in the
    /// inspector does not survive.
    /// </summary>
    public GameObjectProperty TargetItem;

    public GameObject InputWindow;
    /// <summary>
    /// Needs at least three entries, because indexes 0, 1 and 2 are used directly.
    /// </summary>
    public GameObject[] ResultPopup;

    /// <summary>
    /// Hidden in Start and shown only once a history check finds the package still locked.
    /// </summary>
    public GameObject SubmitButton;
    public InputField InputTextObject;

    public GameObject CardSelectScreen;
    public GameObject GameSelectScreen;

    public GameObject LockIcon;
    public Text UnlockDescriptionObject;
    public Text ErrorTextDescriptionObject;

    /// <summary>
    /// Lets StopTimeoutCheck stop the timeout only when one is running; it is cleared on expiry or
    /// on stop.
    /// </summary>
    private bool isCoroutineRunning = false;

    #region Waiters
    // <summary>
    // Waits for a timeout before cancelling the connection process.
    // </summary>
    IEnumerator CheckForTimeout() {

        isCoroutineRunning = true;

        // Fifteen seconds is the whole budget for one history reload or claim.
        yield return new WaitForSeconds(15);

        // The loading popup still being visible means no response handler has run, because every
        // handler hides it. The wait is then reported as a connection error.
        if (ResultPopup[1].activeSelf) {

            PlatformErrorHandler(9000);

        }

        isCoroutineRunning = false;

    }

    /// <summary>
    /// Waits for the VoucherHistoryLoaded to be true before making a decision.
    /// </summary>
    IEnumerator WaitVoucherHistoryLoad() {

        // Checks the flag every frame. CheckAvail clears it before reloading, so this waits for a
        // fresh load rather than an earlier one.
        yield return new WaitUntil(() => StaticVars.VoucherHistoryLoaded);

        // CardUnlockStatus has three entries, so CardPackageID must be 0, 1 or 2, or indexing
        // throws.
        if (StaticVars.CardUnlockStatus[TargetItem.CardPackageID])
        {

            OpenContent();

        }
        else
        {
            InputWindow.SetActive(true);
        }

    }


    #endregion

    #region MonoBehaviour Functions
    void Start() {
        TargetItem = gameObject.GetComponent<GameObjectProperty>();
        // Submitting stays impossible until OnGetHistoryDone confirms the package is locked.
        SubmitButton.SetActive(false);
    }

    void Update() {

        // isUnlocked is copied from StaticVars each frame by GameObjectProperty, so the lock icon
        // follows CardUnlockStatus.
        if (TargetItem.isUnlocked) {

            LockIcon.SetActive(false);

        } else {

            LockIcon.SetActive(true);

        }

    }
    #endregion

    #region Click Handlers

    //--------------------------------------------------
    // Called when user clicks on the item window.
    //--------------------------------------------------
    public void CheckAvail() {

        if (!TargetItem.isUnlocked) {

            // The coroutine is started by its name because StopCoroutine with a string only stops
            // coroutines started that way; StopTimeoutCheck depends on this.
            StartCoroutine("CheckForTimeout");

            // This popup's active state is what CheckForTimeout tests when it expires.
            ResultPopup[1].SetActive(true);

            // Only the device's reachability is checked here; an unreachable server surfaces later
            // as a timeout or an error code.
            bool isNetAvail = Application.internetReachability != NetworkReachability.NotReachable;

            if (isNetAvail) {
                
                // OpenAfterWait blocks until this flag is cleared again, so content opened during
                // this attempt waits for that.
                StaticVars.isTryingToRedeem = true;

                if (serviceManager.Onyx.User.IsAuthenticated) {

                    // Cleared so that anything waiting on the flag waits for the reload started
                    // below, not an earlier one.
                    StaticVars.VoucherHistoryLoaded = false;

                    Debug.Log("Checking if user has unlocked the voucher before");

                    // Subscribed before the history is requested so its response is not missed;
                    // OnGetHistoryDone unsubscribes itself.
                    serviceManager.GetVoucherHistory += OnGetHistoryDone;

                    serviceManager.ReloadVoucherHistory();

                } else {
                    
                    // Without a login there is nothing to fetch, so the timeout and the loading
                    // popup are dismissed before the login popup shows.
                    StopTimeoutCheck();

                    ResultPopup[1].SetActive(false);

                    serviceManager.ToggleLoginPopup();

                }

            } else {

                // Being offline is treated as the same connection error the timeout reports.
                PlatformErrorHandler(9000);
            }

        } else {
            
            OpenContent();

        }
    }
    #endregion

    #region Reload Card Status
    //--------------------------------------------------
    // 2.1 When user taps the package, call this
    // function to check whether they have unlocked the
    // package before.
    //--------------------------------------------------
    public void OnGetHistoryDone() {

        // Detached first so that later history reloads, including the one after a successful
        // claim, do not call this handler twice.
        serviceManager.GetVoucherHistory -= OnGetHistoryDone;

        StopTimeoutCheck();

        ResultPopup[1].SetActive(false);

        // The reloaded history decides the result: if it is unlocked, the content opens; if not,
        // an empty code form appears.
        if (StaticVars.CardUnlockStatus[TargetItem.CardPackageID]) {

            OpenContent();

        } else {

            InputWindow.SetActive(true);
            // Clears any previously typed code.
            InputTextObject.text = string.Empty;

            if (SubmitButton != null) {
                
                SubmitButton.SetActive(true);

            }

        }
    }
    #endregion

    #region Content Opening
    //--------------------------------------------------
    // This function opens the content once no
    // redemption is in progress anymore.
    //--------------------------------------------------
    void OpenContent() {

        // The opening is deferred through a coroutine so it can wait for the redeem flag without
        // blocking the frame.
        StartCoroutine(OpenAfterWait());

    }

    IEnumerator OpenAfterWait() {

        // Waits every frame until StaticVars.isTryingToRedeem is false.
        yield return new WaitUntil(() => !StaticVars.isTryingToRedeem);

        // With no game selection screen assigned, this does nothing once the wait ends.
        if (GameSelectScreen != null) {

            GameSelectScreen.SetActive(true);
        }

    }
    #endregion

    #region Code Verification

    //--------------------------------------------------
    // 3.1 When user presses the activation code submit
    // button, this class will run the network functions
    // below.
    //--------------------------------------------------
    public void CheckCode() {

        string voucherCode = InputTextObject.text;
        
        // An empty code shows an error without any network request or timeout.
        if (string.IsNullOrEmpty(voucherCode)) {

            ErrorTextDescriptionObject.text = "Kode yang dimasukkan tidak boleh kosong.";

            ResultPopup[2].SetActive(true);

        } else {
            
            // Started by name for the same reason as in CheckAvail.
            StartCoroutine("CheckForTimeout");
            
            ResultPopup[1].SetActive(true);

            // Removed first so a submit after a timed-out one does not attach the handler twice;
            // OnClaimDone removes it again.
            serviceManager.onyxResponses -= this.OnClaimDone;
            serviceManager.onyxResponses += this.OnClaimDone;
            // The reply arrives through onyxResponses as a ServerResponseMessage, which
            // OnClaimDone handles.
            serviceManager.ClaimVoucher(voucherCode);

        }

    }
    #endregion

    #region OnClaimEnd Handler
    //--------------------------------------------------
    // 3.3 When Claiming is done, call this function to
    // update display and do other stuff if needed.
    //--------------------------------------------------
    public void OnClaimDone(ServerResponseMessage result) {

        // Detached at once, so only the reply to this claim is handled.
        serviceManager.onyxResponses -= this.OnClaimDone;

        StopTimeoutCheck();

        ResultPopup[1].SetActive(false);

        // Both are hidden before the result is known and are shown again only on failure.
        InputWindow.SetActive(false);
        SubmitButton.SetActive(false);

        // Error code 0 is the success case; any other value goes to PlatformErrorHandler.
        if (result.ErrorCode == 0) {

            ResultPopup[0].SetActive(true);

            // The history handler reopens the content or the form based on the updated unlock
            // status.
            serviceManager.GetVoucherHistory += OnGetHistoryDone;

            serviceManager.GetVoucherHistory();

        } else {

            // On failure the code's message shows and the input window reopens for another attempt.
            PlatformErrorHandler(result.ErrorCode);
            InputWindow.SetActive(true);
            SubmitButton.SetActive(true);

        }

    }
  
    #endregion

    void OnDisable() {
        
        // Hides every popup so none is still visible when the object is enabled again.
        for (int i = 0; i < ResultPopup.Length; i++)
        {

            ResultPopup[i].SetActive(false);
        }

    }

    #region Error Handler

    //--------------------------------------------------
    // Stops the running timeout check, if any.
    //--------------------------------------------------
    private void StopTimeoutCheck() {

        if (isCoroutineRunning) {
            
            // Uses the string overload to match how the timeout was started.
            StopCoroutine("CheckForTimeout");

            isCoroutineRunning = false;
        }

    }

    /// <summary>
    /// Turns a server or local error code into user feedback. The text first becomes a generic
    /// "ErrorCode:n" and is replaced only for known codes. For example, 6001 sets the wrong-code
    /// message and shows popup 2. An unlisted code changes the text but shows no popup. Codes 4000
    /// to 4002 open the login popup instead.
    /// </summary>
    private void PlatformErrorHandler(int errorCode) {

        // Every code is reported to analytics, whether or not it is handled below.
        MyAnalytics.ReportPlatformError(errorCode);

        StopTimeoutCheck();

        ErrorTextDescriptionObject.text = "ErrorCode:" + errorCode;

        Debug.Log("ERRORCODE: " + errorCode);

        // Hidden before any error popup appears, so the loading and error popups are never left up
        // together.
        ResultPopup[1].SetActive(false);

        // This part is used for connection problem...        

        if (errorCode == 9000 || errorCode == 9001)
        {
            // 9000 also comes from the timeout and from the offline check in CheckAvail.
            ErrorTextDescriptionObject.text = "Tidak dapat menghubungi server. Silahkan coba kembali beberapa saat lagi.";

            ResultPopup[2].SetActive(true);
        }

        // 9999 gets its own message.
        if (errorCode == 9999) 
        {
            ErrorTextDescriptionObject.text = "Server sedang mengalami gangguan. Silahkan coba kembali beberapa saat lagi.";

            ResultPopup[2].SetActive(true);
        }

        // Codes 1000 and 1001 get the login-failure message.
        if (errorCode == 1000 || errorCode == 1001) 
        {
            ErrorTextDescriptionObject.text = "Login Gagal. Silahkan coba kembali beberapa saat lagi. Jika masih tidak berhasil, jalankan ulang aplikasi.";

            ResultPopup[2].SetActive(true);
        }

        // This part is used for wrong/used/invalid/expired code ...

        if (errorCode == 6000)
        {
            // Codes 6000 to 6003 cover rejected codes, each with its own message.
            ErrorTextDescriptionObject.text = "Kode yang dimasukkan sudah tidak berlaku.";

            ResultPopup[2].SetActive(true);
        }

        if (errorCode == 6001)
        {
            ErrorTextDescriptionObject.text = "Kode salah.";

            ResultPopup[2].SetActive(true);
        }

        if (errorCode == 6002)
        {
            ErrorTextDescriptionObject.text = "Kode sudah melebihi batas pemakaian.";

            ResultPopup[2].SetActive(true);
        }

        if (errorCode == 6003)
        {
            ErrorTextDescriptionObject.text = "Maaf, akun anda sudah terlalu sering melakukan claim voucher dalam waktu singkat. Coba lagi dalam 1 jam.";

            ResultPopup[2].SetActive(true);
        }

        // This part is used for Session problems ...

        if (errorCode == 4000)
        {
            // Codes 4000, 4001 and 4002 show no error popup; they only open the login popup.
            serviceManager.ToggleLoginPopup();
        }

        if (errorCode == 4001)
        {
            serviceManager.ToggleLoginPopup();
        }

        if (errorCode == 4002)
        {
            serviceManager.ToggleLoginPopup();
        }

    }
    #endregion
}
