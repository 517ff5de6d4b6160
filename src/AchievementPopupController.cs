/*
 * Shows one achievement popup, then hides it again after a delay. ShowPopup fills the shared
 * title, content and progress widgets, activates the chosen popup and this object, and slides the
 * popup's parent 200 units along its own up axis over 2 seconds. It then starts a 5-second
 * coroutine that calls HidePopup, which slides the parent back by the same 200 units and
 * deactivates the popup. StaticVars.UseSmartBox sets the direction: down on show and up on hide
 * when set, the reverse otherwise. The texts are shared, so a second ShowPopup before the first
 * hide overwrites them, and the earlier hide then blanks them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Z.Tools.ZTween;

public class AchievementPopupController : MonoBehaviour {
	public Text TitleText;
	public Text ContentText;
	public Text ProgressText;
	public Slider ProgressBar;
	public GameObject[] AchievementPopups;

	/// <summary>
	/// index must be a valid position in AchievementPopups. progressAmount is an int, so the bar
	/// only takes whole values.
	/// </summary>
	public void ShowPopup(int index = 0, string title = " ", string contents = " ", int progressAmount = 0, string progressText = " ") {
		AchievementPopups[index].SetActive(true);
		TitleText.text = title;
		ContentText.text = contents;
		ProgressBar.value = progressAmount;
		ProgressText.text = progressText;
		gameObject.SetActive(true);

		if (StaticVars.UseSmartBox) {
			ZTweenManager.MoveLocalPositionTo(AchievementPopups[index].transform.parent, AchievementPopups[index].transform.parent.localPosition - AchievementPopups[index].transform.parent.up * 200f, 2f).SetIgnoreTimeScale(false).SetEaseType(ZTweenEaseType.EASE_OUT_QUAD).SetPingPong(false).SetOnFinish(() => {
			});
		} else {
			ZTweenManager.MoveLocalPositionTo(AchievementPopups[index].transform.parent, AchievementPopups[index].transform.parent.localPosition + AchievementPopups[index].transform.parent.up * 200f, 2f).SetIgnoreTimeScale(false).SetEaseType(ZTweenEaseType.EASE_OUT_QUAD).SetPingPong(false).SetOnFinish(() => {
			});
		}

		// This runs after gameObject.SetActive(true) because Unity will not start a coroutine on
		// an inactive object.
		StartCoroutine(HideAfterWait(index));
	}

	public void HidePopup(int index = 0) {
		if (StaticVars.UseSmartBox) {
			ZTweenManager.MoveLocalPositionTo(AchievementPopups[index].transform.parent, AchievementPopups[index].transform.parent.localPosition + AchievementPopups[index].transform.parent.up * 200f, 2f).SetIgnoreTimeScale(false).SetEaseType(ZTweenEaseType.EASE_OUT_QUAD).SetPingPong(false).SetOnFinish(() => {
				AchievementPopups[index].SetActive(false);
				TitleText.text = " ";
				ContentText.text = " ";
			});
		} else {
			ZTweenManager.MoveLocalPositionTo(AchievementPopups[index].transform.parent, AchievementPopups[index].transform.parent.localPosition - AchievementPopups[index].transform.parent.up * 200f, 2f).SetIgnoreTimeScale(false).SetEaseType(ZTweenEaseType.EASE_OUT_QUAD).SetPingPong(false).SetOnFinish(() => {
				AchievementPopups[index].SetActive(false);
				TitleText.text = " ";
				ContentText.text = " ";
			});
		}
	}

	/// <summary>
	/// The wait uses scaled time and outlasts the 2-second show tween, so the hide tween starts
	/// from the fully moved position. ProgressText and the bar are not reset.
	/// </summary>
	IEnumerator HideAfterWait(int index) {
		yield return new WaitForSeconds(5);
		HidePopup (index);
	}
}
