// Stand-in for the Vuforia AR SDK (CameraDevice, TrackableBehaviour, ITrackableEventHandler): camera state only; the host "scans" image targets.
using System.Collections.Generic;
using EngineHost;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class CameraDevice
	{
		public enum CameraDirection
		{
			CAMERA_DEFAULT,
			CAMERA_BACK,
			CAMERA_FRONT
		}

		public static CameraDevice Instance { get; private set; } = new CameraDevice();
		public bool IsInitialized { get; private set; }
		public bool IsStarted { get; private set; }
		public CameraDirection Direction { get; private set; }
		public bool TorchOn { get; private set; }

		/// <summary>False when already initialised.</summary>
		public bool Init(CameraDirection cameraDirection)
		{
			Direction = IsInitialized ? Direction : cameraDirection;
			return Done("Init(" + cameraDirection + ")", !IsInitialized, () => IsInitialized = true);
		}

		public bool Start() => Done("Start", IsInitialized && !IsStarted, () => IsStarted = true);
		public bool Stop() => Done("Stop", IsStarted, () => IsStarted = TorchOn = false);
		public bool Deinit() => Done("Deinit", IsInitialized, () => IsInitialized = IsStarted = TorchOn = false);

		/// <summary>Only while the camera is started.</summary>
		public bool SetFlashTorchMode(bool on) => Done("torch " + (on ? "on" : "off"), IsStarted, () => TorchOn = on);

		bool Done(string call, bool ok, System.Action apply)
		{
			if (ok)
			{
				apply();
			}
			Host.Log?.Invoke("Vuforia: camera " + call + (ok ? "" : " failed"));
			return ok;
		}

		internal static void ResetState() => Instance = new CameraDevice();
	}

	/// <summary>An image target; the host's Scan and Lose report status changes to the registered handlers.</summary>
	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status
		{
			NO_POSE,
			LIMITED,
			DETECTED,
			TRACKED,
			EXTENDED_TRACKED
		}

		public string TrackableName;
		readonly List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();

		public Status CurrentStatus { get; private set; }

		public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
		{
			_handlers.Remove(trackableEventHandler);
			_handlers.Add(trackableEventHandler);
		}

		public bool UnregisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler) => _handlers.Remove(trackableEventHandler);

		/// <summary>The card comes into view: TRACKED is reported if the camera is started, the target active and not tracked yet.</summary>
		public bool Scan() => Report(CameraDevice.Instance.IsStarted && gameObject.activeInHierarchy && CurrentStatus != Status.TRACKED, Status.TRACKED);

		/// <summary>The card leaves the view: NO_POSE is reported if it was seen.</summary>
		public bool Lose() => Report(CurrentStatus != Status.NO_POSE, Status.NO_POSE);

		bool Report(bool changes, Status newStatus)
		{
			Host.Log?.Invoke("Vuforia: " + TrackableName + " " + (changes ? CurrentStatus + " -> " + newStatus : "stays " + CurrentStatus));
			if (changes)
			{
				Status previous = CurrentStatus;
				CurrentStatus = newStatus;
				foreach (ITrackableEventHandler handler in _handlers.ToArray())
				{
					handler.OnTrackableStateChanged(previous, newStatus);
				}
			}
			return changes;
		}
	}
}
