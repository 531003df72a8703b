/*
 * Posts, cancels and clears notifications through the system NotificationManager, keyed by integer
 * ids that the caller chooses. A simple notification dismisses itself when tapped. Without a
 * supplied PendingIntent, tapping it opens the calling Activity's type, or MainActivity when the
 * context is not an Activity, with that activity's declared parent back stack.
 */
using Android.Content;
using Android.App;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.OS;
using Android.Media;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
	public static class Notifications
	{
		public static void DisplaySimpleNotification(Context context, int notificationId, string title, string content, PendingIntent intent = null)
		{
			var builder = new NotificationCompat.Builder(context)
				.SetAutoCancel(true)
				.SetContentText(content)
				.SetContentTitle(title)
				.SetSmallIcon(2130837593);

			if (intent != null)
				builder.SetContentIntent(intent);
			else
			{
				var activityType = typeof(MainActivity);

				if (context is Activity)
					activityType = (context as Activity).GetType();

				Intent dataEntryIntent = new Intent(context, activityType);
				var stackBuilder = Android.Support.V4.App.TaskStackBuilder.Create(context);
				stackBuilder.AddParentStack(Java.Lang.Class.FromType(activityType));
				stackBuilder.AddNextIntent(dataEntryIntent);

				// Request code 0 with UpdateCurrent makes repeated calls reuse one matching
				// PendingIntent and refresh it rather than creating another.
				builder.SetContentIntent(stackBuilder.GetPendingIntent(0, (int)PendingIntentFlags.UpdateCurrent));
			}

			var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			// Posting again with an id that is already shown replaces that notification.
			manager.Notify(notificationId, builder.Build());
		}

		public static void CancelNotification(Context context, int notificationId)
		{
			var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			manager.Cancel(notificationId);
		}

		public static void CancelAll(Context context)
		{
			var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			manager.CancelAll();
		}
	}
}
