/*
 * Reads the distribution channel name from a static string field of an Android Java class and
 * returns Unknown when that field is null or empty.
 */
using System;
using UnityEngine;

class ChannelBridge
{
	private static string ChannelConstantClass = "com.cyvevik.lib.constant.ChannelConstants";
	public const string Unknown = "unknown";
	public const string Appstore = "App Store";
	public const string Quantum = "Quantum";
	public const string GooglePlay = "GooglePlay";

	private static string _getChannelName_Android()
	{
		string channel = ChannelBridge.Unknown;
		// The class is read through JNI and disposed as soon as the field has been read.
		using (AndroidJavaClass __class = new AndroidJavaClass(ChannelBridge.ChannelConstantClass))
		{
			var __constant_name = "UmengChannel";
			string __channel = __class.GetStatic<string>(__constant_name);
			if (!String.IsNullOrEmpty(__channel))
			{
				channel = __channel;
			}
		}

		return channel;

	}

	public static string ChannelName()
	{
		return _getChannelName_Android();
	}
}
