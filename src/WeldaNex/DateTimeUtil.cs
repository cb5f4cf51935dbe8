using System;

namespace WeldaNex
{
	public static class DateTimeUtil
	{
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds since 1970-01-01 00:00 UTC, returned in UTC and not converted to the device's
		/// time zone: a caller that shows local time adds the offset itself (GiftListItemView adds
		/// nine hours for Japan time).
		/// </summary>
		public static DateTime FromUnixTime(long unixTime)
		{
			return UnixEpoch.AddSeconds(unixTime);
		}
	}
}
