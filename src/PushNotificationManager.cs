using System;
using UnityEngine;

/// <summary>
/// Registers for remote notifications and hands the device token (or the error) to the title
/// scene's controller as OnNotificationRegistered(token) / OnNotificationError(error).
/// </summary>
public class PushNotificationManager : MonoBehaviour
{
	/// <summary>
	/// The scene's manager, made when the scene has none.
	/// </summary>
	public static PushNotificationManager Instance
	{
		get
		{
			return App.Data.SingletonHelper<PushNotificationManager>.GetInstance(true, false);
		}
	}

	public bool IsRegistered { get; private set; }

	public bool NeedTokenPolling { get; private set; }

	public void ClearNotifications()
	{
		NotificationServices.ClearRemoteNotifications();
	}

	public void QueryDeviceToken()
	{
		NotificationServices.RegisterForRemoteNotificationTypes(RemoteNotificationType.Alert | RemoteNotificationType.Badge | RemoteNotificationType.Sound);
		NeedTokenPolling = true;
	}

	/// <summary>
	/// Polling stops at the first token or error.
	/// </summary>
	public void CheckDeviceToken()
	{
		byte[] token = NotificationServices.deviceToken;
		if (token != null)
		{
			NeedTokenPolling = false;
			IsRegistered = true;
			string tokenHex = BitConverter.ToString(token).Replace("-", string.Empty).ToLowerInvariant();
			SendToTitle("OnNotificationRegistered", tokenHex);
			return;
		}
		string error = NotificationServices.registrationError;
		if (!string.IsNullOrEmpty(error))
		{
			NeedTokenPolling = false;
			SendToTitle("OnNotificationError", error);
		}
	}

	static void SendToTitle(string message, string value)
	{
		var title = FindObjectOfType<App.Controller.TitleController>();
		if (title != null)
			title.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
}
