using System;
using UnityEngine;

namespace WeldaNex
{
	public static class Mail
	{
		/// <summary>
		/// Opens the mail app through a mailto: link. Subject and body are percent-encoded, with a
		/// space as %20, since mail apps do not read '+' as a space.
		/// </summary>
		public static void Open(string address, string subject, string body)
		{
			string url = "mailto:" + address
				+ "?subject=" + Uri.EscapeDataString(subject)
				+ "&body=" + Uri.EscapeDataString(body);
			Application.OpenURL(url);
		}
	}
}
