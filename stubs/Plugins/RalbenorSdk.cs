// Stand-in for the account service's sign-in SDK (its Java classes, reached through AndroidJavaClass): no account until its login screen has been started on the phone, then its one account.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class RalbenorSdk
{
	// The service's one account: the same on every phone, as one person signing in on each.
	const string USER_ID = "4000000001";
	const string ACCESS_TOKEN = "ralbenor-token-4000000001";

	// The SDK's shared preferences on this phone: the access token, once signed in.
	static string PreferencesPath { get { return Path.Combine(Application.persistentDataPath, "ralbenor-preferences"); } }

	static string Preference(string key)
	{
		return key == "access_token" && File.Exists(PreferencesPath) ? File.ReadAllText(PreferencesPath) : null;
	}

	/// <summary>The SDK's Java classes that NativeHelper calls, by name, as AndroidJavaObject calls them.</summary>
	public static readonly Dictionary<string, Func<AndroidJavaObject, string, object[], object>> Classes = new Dictionary<string, Func<AndroidJavaObject, string, object[], object>> {
		// The login screen: signing in keeps the account's token.
		["com.bribetor.eva.RalbenorLoginActivity"] = (self, name, args) => {
			if (name == "onCreate") {
				File.WriteAllText(PreferencesPath, ACCESS_TOKEN);
				Debug.Log("RalbenorLoginActivity: signed in as " + USER_ID);
			}
			return null;
		},
		["com.bribetor.ralbenor.sdk.android.impl.util.BsmoHelpers"] = (self, name, args) =>
			name == "getSharedPreferencesPrivate" ? new AndroidJavaObject("com.bribetor.ralbenor.sdk.android.impl.util.BsmoHelpers$Preferences") : null,
		["com.bribetor.ralbenor.sdk.android.impl.util.BsmoHelpers$Preferences"] = (self, name, args) =>
			name == "getString" ? Preference((string)args[0]) ?? args[1] : null,
		["com.bribetor.ralbenor.sdk.android.api.Ralbenor"] = (self, name, args) =>
			name == "getSharedInstance" ? new AndroidJavaObject("com.bribetor.ralbenor.sdk.android.api.Ralbenor")
			: name == "getCurrentUser" ? new AndroidJavaObject("com.bribetor.ralbenor.sdk.android.api.RalbenorUser") : null,
		// The user signed in on this phone: no id before the login screen.
		["com.bribetor.ralbenor.sdk.android.api.RalbenorUser"] = (self, name, args) =>
			name == "getUserId" && Preference("access_token") != null ? USER_ID : null,
	};
}
